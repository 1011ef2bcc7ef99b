/*
 * Turns a picked row of text entities into an elevation profile. The first entity's text gives the
 * start value, the last entity's text gives the end value, and each entity in between becomes a
 * sample point at its 2D position with the parsed value as Z. Text that yields no number, and any
 * missing middle entity, is marked with double.MaxValue, which every later check treats as "no
 * value". Both constructors fill the fields the same way and then call SetHaveInterrupt. That
 * method fills gaps from neighbouring values, collapses some fully unreadable cases to zero, or
 * sets NeedsInterpolation when a gap cannot be closed locally.
 */
using Snow;
using Grand;
using System;
using System.Collections.Generic;
using System.Linq;
using Grand.CAD;
using UtilityBeam;
using BeamSettings;

namespace ElevationProfile
{
    /// <summary>
    /// 梁文字拾取结果
    /// </summary>
    class ElevationProfilePick : PickBase
    {
        /// <summary>
        /// Parsed from the first entity, with double.MaxValue as the "no value" sentinel until
        /// SetHaveInterrupt resolves it.
        /// </summary>
        internal double StartElevation = double.MaxValue;

        internal double EndElevation = double.MaxValue;

        /// <summary>
        /// One point per middle entity, in pick order, whose Z holds the parsed value or
        /// double.MaxValue.
        /// </summary>
        internal List<Point3d> Samples = new List<Point3d>();

        /// <summary>
        /// Set by SetHaveInterrupt when a missing value is left unfilled after merging with the
        /// nearest sample.
        /// </summary>
        internal bool NeedsInterpolation = false;

        public ElevationProfilePick(ShiQuType type,List<Tuple<Point2d,AcadEntity>> datas) : base(type)
        {
            // The first and last entries are read without a null check, unlike the middle ones, so
            // they must carry an entity; with a single entry both ends read the same text.
            this.StartElevation = this.GetValueOrMax(datas[0].Item2.TextString);

            EndElevation = this.GetValueOrMax(datas.Last().Item2.TextString);

            // The endpoints are skipped, so with two or fewer entries Samples stays empty.
            for (int i = 1; i < datas.Count - 1; i++)
            {
                double z = datas[i].Item2 == null ? double.MaxValue : this.GetValueOrMax(datas[i].Item2.TextString);
                Samples.Add(GeometryHelpers.ToPoint3d(datas[i].Item1, z));
            }

            this.SetHaveInterrupt();
        }

        public ElevationProfilePick(ShiQuType type, List<Tuple<Point2d, Entity>> datas) : base(type)
        {
            this.StartElevation = this.GetValueOrMax(((IText)datas[0].Item2).Text);

            EndElevation = this.GetValueOrMax(((IText)datas.Last().Item2).Text);

            for (int i = 1; i < datas.Count - 1; i++)
            {
                double z = datas[i].Item2 == null ? double.MaxValue : this.GetValueOrMax(((IText)datas[i].Item2).Text);
                Samples.Add(GeometryHelpers.ToPoint3d(datas[i].Item1, z));
            }

            this.SetHaveInterrupt();
        }

        /// <summary>
        /// 尝试从距离文字中提取实际距离
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private double GetValueOrMax(string text)
        {
            // The text is normalised by JB.Replace and all numbers are extracted, but only the
            // first one counts, scaled by 1000; for example, a first number of 2.5 gives 2500.
            text = JB.Replace(text, true);

            List<double> zs = Grand.Text.ToDoubleS(text);

            if (zs == null || zs.Count == 0) return double.MaxValue;
            else return zs[0] * 1000;
        }

        /// <summary>
        /// Must run after all fields are filled, as both constructors do last, because it merges
        /// each missing end with its neighbouring sample.
        /// </summary>
        private void SetHaveInterrupt()
        {
            //两个都无法获取数据
            if(this.StartElevation==double.MaxValue && EndElevation==double.MaxValue)
            {
                //1.没有中间遮挡
                if (Samples.Count == 0)
                {
                    // Nothing readable at all, so the profile becomes a flat zero.
                    this.EndElevation = this.StartElevation = 0;
                    return;
                }
                //2.一个
                if (Samples.Count == 1)
                {
                    // A single readable middle value is not copied to both ends here, so the gap
                    // is left for interpolation.
                    if (Samples[0].Z != double.MaxValue) NeedsInterpolation = true;
                    else
                    {
                        Samples = new List<Point3d>();
                        EndElevation = StartElevation = 0;
                    }
                    return;
                }
                //3.两个基点遮挡
                if (Samples.Count == 2)
                {
                    //3.1两个距离中只有一个有值,合并为一个有值的数据有中断
                    int count = Samples.Count(F => F.Z == double.MaxValue);

                    // For example, sample Z values of 3000 and MaxValue leave both ends unknown,
                    // so interpolation is flagged; with no missing samples the code falls through.
                    if (count == 1)
                    {
                        NeedsInterpolation = true;
                        return;
                    }

                    //3.2两个距离都无值
                    if (count == 2)
                    {
                        Samples = new List<Point3d>();
                        EndElevation = StartElevation = 0;
                        return;
                    }
                }
            }

            // Reached when an end value was read, or when both ends are missing but there are two
            // readable samples or more than two samples.
            if (Samples.Count == 0)
            {
                // With no samples, a missing end has no neighbour to borrow from.
                if (StartElevation == double.MaxValue || EndElevation == double.MaxValue) NeedsInterpolation = true;
            }
            else
            {
                //1：赋值给有数据的
                if ((StartElevation != double.MaxValue && Samples[0].Z == double.MaxValue) || (StartElevation == double.MaxValue && Samples[0].Z != double.MaxValue))
                {
                    // Exactly one of the pair is MaxValue, so Min picks the real value and both
                    // take it; a start of MaxValue and a sample Z of 3000 both become 3000.
                    StartElevation = Math.Min(StartElevation,Samples[0].Z);

                    Point3d pp = Samples[0];

                    pp.Z = StartElevation;

                    // The changed point is written back so the list holds the merged Z.
                    Samples[0] = pp;
                }

                if (Samples.Count == 1)
                {
                    if (EndElevation == double.MaxValue)
                    {
                        // The end copies the start, and the lone sample is then dropped.
                        EndElevation = StartElevation;
                        Samples = new List<Point3d>();
                    }
                }
                else
                {
                    // Only Samples[1] is paired with the end value, whatever the sample count.
                    Point3d fp = Samples[1];

                    if (EndElevation == double.MaxValue && (fp.Z == double.MaxValue)) NeedsInterpolation = true;
                    else
                    {
                        if ((EndElevation != double.MaxValue && fp.Z == double.MaxValue)||(EndElevation == double.MaxValue && fp.Z != double.MaxValue))
                        {
                            // The same Min merge as for the start: the real value wins over the
                            // MaxValue sentinel.
                            EndElevation = Math.Min(EndElevation, fp.Z);

                            fp.Z = EndElevation;

                            Samples[1] = fp;
                        }
                    }
                }
            }
        }
    }
}
