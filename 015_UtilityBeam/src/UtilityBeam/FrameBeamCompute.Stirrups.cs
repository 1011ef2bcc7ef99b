/*
 * Sizes the inner ring section of a span's rings and handles this span's share of the frame beam's
 * bar and ring work, deferring to the base implementation afterwards in most overrides.
 * ResolveInnerRing picks a sizing rule from Settin.NeiGuType, counting bars on neighbouring spans
 * (Parent and Child, cast to BarHolder) to choose a row in TryComputeInnerRingFromTable; otherwise
 * it uses ComputeDefaultInnerRing. The other overrides clip interval lists to the span's X range,
 * test points against the section, swap bars inside the span's bar lists, and emit bar groups down
 * the Child chain. Spans are measured from StartPoint.X over Length.
 */
namespace UtilityBeam
{
    using Grand;
    using Snowe;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public partial class FrameBeamCompute : BeamComputeBase
    {
        private partial class BeamFrameBarCalc : BeamLayoutBase
        {
            /// <summary>
            /// Returns a with nJieMian and neigu_num filled in; a ring with Value 2 or less is
            /// passed back untouched.
            /// </summary>
            private BeamRingStruct ResolveInnerRing(BeamRingStruct a)
            {
                if (a.Value <= 2)
                {
                    return a;
                }

                // The filter object carries the bounds that its predicates read, so the bounds
                // must be set before each Count call that uses it.
                BeamFrameBarCalc.PathFilter locals = new BeamFrameBarCalc.PathFilter();
                locals.Owner = this;
                switch (Owner.Settin.NeiGuType)
                {
                    case 1:
                        a = this.ComputeDefaultInnerRing(a);
                        return a;

                    case 2:
                    case 3:
                        // The limit sits one sixth of the span in from the start, e.g. X 1000 and
                        // Length 6000 give 2000.
                        locals.MaxRightX = StartPoint.X + (this.Length * 0.16666666667);
                        int num = 0;
                        if (this.Parent != null)
                        {
                            BarHolder k = (BarHolder) this.Parent;
                            num = k.RightBars.Count<BeamBar>(new Func<BeamBar, bool>(locals.EndsBeyondLimit));
                        }

                        if (this.Child != null)
                        {
                            BarHolder m = (BarHolder) this.Child;
                            int num2 = m.LeftBars.Count<BeamBar>(new Func<BeamBar, bool>(locals.EndsBeyondLimitAlt));
                            num = Math.Max(num, num2);
                        }

                        int num3 = this.BottomBars.Count<BeamBar>(new Func<BeamBar, bool>(locals.StartsLeftEndsBeyond));
                        // Type 2 counts only the neighbouring spans, while type 3 also lets this
                        // span's own bottom bars raise the count.
                        int num4 = (Owner.Settin.NeiGuType == 2) ? num : Math.Max(num, num3);
                        // A count with no matching table row, such as 0, makes this return false
                        // and falls through to the default sizing.
                        if (this.TryComputeInnerRingFromTable(ref a, num4))
                        {
                            return a;
                        }

                        break;

                    case 4:
                        int count = 0;
                        locals.LeftBound = StartPoint.X;
                        locals.RightBound = locals.LeftBound + this.Length;
                        if (this.Parent != null)
                        {
                            BarHolder r = (BarHolder) this.Parent;
                            count = r.RightBars.Count<BeamBar>(new Func<BeamBar, bool>(locals.WithinSupportRange));
                        }

                        // The child span is only counted when the parent gave no match.
                        if ((this.Child != null) && (count == 0))
                        {
                            BarHolder t = (BarHolder) this.Child;
                            count = t.LeftBars.Count<BeamBar>(new Func<BeamBar, bool>(locals.IsInSpan));
                        }

                        // The count never goes below a.Value here, so a table row is looked up
                        // with at least the ring's own Value.
                        if (this.TryComputeInnerRingFromTable(ref a, Math.Max(count, a.Value)))
                        {
                            return a;
                        }

                        break;
                }

                // Reached for NeiGuType values other than 1 to 4 and whenever the table had no
                // row.
                a = this.ComputeDefaultInnerRing(a);
                return a;
            }

            /// <summary>
            /// Spreads a.Value bars evenly across the cover-reduced width and sizes the inner ring
            /// to span one gap plus both covers. Example: Value 4, width 300, GuJinZJ_ZjBj 25 gives
            /// 250/3 = 83.33, so 83 + 50 = 133 plus NeiGu_AddWidth before rounding, and neigu_num
            /// 1.
            /// </summary>
            public BeamRingStruct ComputeDefaultInnerRing(BeamRingStruct a)
            {
                double num15;
                int guJinZJ_ZjBj = Owner.Settin.GuJinZJ_ZjBj;
                int width = a.wJieMian.Width;
                if (a.IsWide())
                {
                    width -= VerClass.EntityLimit;
                }

                // Wide sections first drop VerClass.EntityLimit from the width.
                double num2 = width - (2 * guJinZJ_ZjBj);
                a.neigu_num = (a.Value - 2) / 2;
                // Callers must keep a.Value above 1; ResolveInnerRing only gets here with Value of
                // at least 3.
                double num3 = num2 / ((double) (a.Value - 1));
                int argument_2 = ((int) num3) + (guJinZJ_ZjBj * 2);
                argument_2 += Owner.Settin.NeiGu_AddWidth;
                int[] guJinQuZheng = Owner.Settin.GuJinQuZheng;
                // Without configured steps, a single step of 1 is used for rounding.
                if (guJinQuZheng == null)
                {
                    int[] local1 = new int[1];
                    local1[0] = 1;
                    guJinQuZheng = local1;
                }

                a.nJieMian = new BeamSize();
                int width2 = BeamSettings.GeometryHelpers.Setup.RoundLengthToSteps(argument_2, guJinQuZheng);
                a.nJieMian.Width = width2;
                a.nJieMian.Height1 = a.wJieMian.Height1;
                // Height2 is only set for sections that are not wide; wide sections leave it at
                // the new BeamSize's default.
                if (!a.IsWide())
                {
                    num15 = a.wJieMian.Height2;
                    a.nJieMian.Height2 = BeamSettings.GeometryHelpers.RoundToTenth(num15);
                }

                return a;
            }

            /// <summary>
            /// Only a.Value 3, 4 and 6 have tables; any other value returns false and leaves a
            /// unchanged.
            /// </summary>
            private bool TryComputeInnerRingFromTable(ref BeamRingStruct a, int b)
            {
                int zhi = a.Value;
                if ((zhi != 3) && (zhi != 4) && (zhi != 6))
                {
                    return false;
                }

                // Each row holds a count to match, a bound, then a.Value - 2 entries, of which the
                // one used for the width is picked below.
                int[,] numArray = new int[,] { { 5, 5, 2 } };
                int[,] numArray2 = new int[,] { 
                    { 5, 5, 1, 2 }, { 5, 4, 1, 2 }, { 4, 5, 1, 2 }, { 6, 6, 2, 1 }, { 6, 5, 1, 3 }, 
                    { 6, 4, 2, 1 }, { 5, 6, 1, 3 }, { 4, 6, 2, 1 }, { 7, 7, 2, 2 }, { 7, 6, 2, 2 }, 
                    { 7, 5, 2, 2 }, { 8, 8, 2, 3 }, { 8, 7, 2, 3 }, { 8, 6, 2, 3 }, { 9, 9, 3, 2 }, 
                    { 9, 8, 3, 2 }, { 9, 7, 3, 2 }, { 10, 10, 3, 3 }, { 10, 9, 3, 3 }, { 10, 8, 3, 3 }
                 };
                int[,] numArray3 = new int[,] { 
                    { 7, 7, 1, 1, 2, 1 }, { 7, 6, 1, 1, 2, 1 }, { 8, 8, 1, 1, 3, 1 }, { 8, 7, 1, 1, 3, 1 }, { 8, 6, 1, 1, 3, 1 }, 
                    { 9, 9, 1, 2, 2, 2 }, { 9, 8, 1, 2, 2, 2 }, { 9, 7, 1, 2, 2, 2 }, { 10, 10, 1, 2, 3, 2 }, { 10, 9, 1, 2, 3, 2 }, 
                    { 10, 8, 1, 2, 3, 2 }
                 };
                int[,] numArray4 = (zhi == 3) ? numArray : ((zhi == 4) ? numArray2 : numArray3);
                int[] numArray5 = null;
                bool flag2 = false;
                for (int i = 0; i < numArray4.GetLength(0); i++)
                {
                    // A row matches when its first column equals b and its second column is at
                    // most b, and the first such row wins. For Value 4 and b 5, row {5,5,1,2}
                    // matches before {5,4,1,2}, while b 4 matches no row because {4,5,...} fails
                    // the second test.
                    if ((numArray4[i, 0] == b) && (numArray4[i, 1] <= b))
                    {
                        flag2 = true;
                    }

                    if (!flag2)
                    {
                        continue;
                    }

                    numArray5 = new int[zhi - 2];
                    for (int j = 0; j < (zhi - 2); j++)
                    {
                        numArray5[j] = numArray4[i, j + 2];
                    }

                    break;
                }

                if (!flag2)
                {
                    return false;
                }

                int guJinZJ_ZjBj = Owner.Settin.GuJinZJ_ZjBj;
                int width = a.wJieMian.Width;
                if (a.IsWide())
                {
                    width -= VerClass.EntityLimit;
                }

                double num3 = width - (2 * guJinZJ_ZjBj);
                double num4 = num3 / ((double) (b - 1));
                // For Value 3 the single entry is used; for 4 and 6 the second entry is used.
                int num5 = (numArray5.Length > 1) ? numArray5[1] : numArray5[0];
                // The inner width covers that many gaps of the b-bar spacing. Example: Value 4, b
                // 5, width 300, GuJinZJ_ZjBj 25: 250/4 = 62.5 truncates to 62, times 2 is 124,
                // plus 50 gives 174 before NeiGu_AddWidth and rounding.
                int argument_2 = (((int) num4) * num5) + (2 * guJinZJ_ZjBj);
                argument_2 += Owner.Settin.NeiGu_AddWidth;
                int[] guJinQuZheng = Owner.Settin.GuJinQuZheng;
                if (guJinQuZheng == null)
                {
                    int[] local1 = new int[1];
                    local1[0] = 1;
                    guJinQuZheng = local1;
                }

                a.nJieMian = new BeamSize();
                int width2 = BeamSettings.GeometryHelpers.Setup.RoundLengthToSteps(argument_2, guJinQuZheng);
                a.nJieMian.Width = width2;
                a.nJieMian.Height1 = a.wJieMian.Height1;
                if (!a.IsWide())
                {
                    double num7 = a.wJieMian.Height2;
                    a.nJieMian.Height2 = BeamSettings.GeometryHelpers.RoundToTenth(num7);
                }

                // Integer division gives 0 for Value 3, 1 for 4 and 2 for 6.
                int num2 = (zhi - 2) / 2;
                a.neigu_num = num2;
                return flag2;
            }

            /// <summary>
            /// Each entry is read as [start, length]; the part lying inside this span is recorded
            /// on BeamRing and the entry is taken out of the list before the rest goes to the base
            /// implementation.
            /// </summary>
            internal override void ApplyAnchorArrays(List<int[]> DaJieArray)
            {
                if ((DaJieArray != null) && (DaJieArray.Count > 0))
                {
                    int x = StartPoint.X;
                    int num1 = StartPoint.X + this.Length;
                    for (int i = 0; i < DaJieArray.Count; i++)
                    {
                        int num2 = DaJieArray[i][0];
                        // Example: span 1000 to 7000 and entry [6500, 1000] clip to 6500 to 7000.
                        int num3 = DaJieArray[i][0] + DaJieArray[i][1];
                        num2 = Math.Max(x, num2);
                        num3 = Math.Min(num1, num3);
                        if (num3 <= num2)
                        {
                            continue;
                        }

                        this.BeamRing.RecordTriple(num2, num3, Owner.Settin.LapJointSpacing);
                        // The whole entry is removed even when it ran past the span, and i is
                        // stepped back so the next entry is not skipped.
                        DaJieArray.RemoveAt(i--);
                    }

                    // Runs once after all entries, even when none overlapped.
                    this.BeamRing.MergeAdjacent();
                }

                base.ApplyAnchorArrays(DaJieArray);
            }

            /// <summary>
            /// This span's ring is visited before whatever the base implementation visits.
            /// </summary>
            internal override void ForEachRing(Action<BeamRingJin> action)
            {
                action(this.BeamRing);
                base.ForEachRing(action);
            }

            /// <summary>
            /// Returns true when the point's (Y, Z) falls inside the section box: b[0] is taken in
            /// from each side face and b[1] from the top and from the bottom at MaxHeight, then the
            /// box is widened by MainStepSize on every side. Example: centre Y 0, Width 300, b[0]
            /// 25, step 10 gives Y bounds 135 and -135.
            /// </summary>
            internal override bool IsPointExcluded(GangJinPoint a, int[] b)
            {
                double num = ((StartPoint.Y + (this.Width * 0.5)) - b[0]) + BeamSettings.GeometryHelpers.Setup.MainStepSize;
                double num2 = ((StartPoint.Y - (this.Width * 0.5)) + b[0]) - BeamSettings.GeometryHelpers.Setup.MainStepSize;
                RooBound2d d = new RooBound2d();
                double[] topCorner = new double[] { num, (StartPoint.Z - b[1]) + BeamSettings.GeometryHelpers.Setup.MainStepSize };
                d.AddCoordinates(topCorner);
                double[] array = new double[] { num2, ((StartPoint.Z - this.Section.MaxHeight) + b[1]) - BeamSettings.GeometryHelpers.Setup.MainStepSize };
                d.AddCoordinates(array);
                double[] pt = new double[] { a.Y, a.Z };
                return d.InSide(pt, 0.0);
            }

            /// <summary>
            /// Puts a in place of b in the list matching c; a is appended at the end, not at b's
            /// old index, and nothing changes when b is absent or c is another type.
            /// </summary>
            internal override void FilterCandidate(BeamBar a, BeamBar b, BeamGangJinType c)
            {
                switch (c)
                {
                    case BeamGangJinType.上部筋:
                        if (this.PendingBeams.IndexOf(b) > -1)
                        {
                            this.PendingBeams.Remove(b);
                            this.PendingBeams.Add(a);
                        }
                        break;

                    case BeamGangJinType.下部筋:
                        if (this.BottomBars.IndexOf(b) > -1)
                        {
                            this.BottomBars.Remove(b);
                            this.BottomBars.Add(a);
                        }
                        break;

                    case BeamGangJinType.左腰筋:
                        if (this.MidSpans.IndexOf(b) > -1)
                        {
                            this.MidSpans.Remove(b);
                            this.MidSpans.Add(a);
                        }
                        break;
                }


                base.FilterCandidate(a, b, c);
            }

            /// <summary>
            /// BarType is assigned before each BuildHookedBars call; with IsCalcJCL set,
            /// PendingBeams are typed as bottom bars and BottomBars as top bars, otherwise the
            /// other way round.
            /// </summary>
            internal override void ProcessGroups(List<BeamBar> Data, Action<LayerKey, BeamGangJinType, int, HookModel[], List<double[]>> action)
            {
                BeamGangJinType type1;
                if (Owner.Settin.IsCalcJCL)
                {
                    type1 = BeamGangJinType.下部筋;
                }
                else
                {
                    type1 = BeamGangJinType.上部筋;
                }

                this.BarType = type1;
                this.BuildHookedBars(Data, this.PendingBeams, action);
                this.BarType = BeamGangJinType.左腰筋;
                this.BuildHookedBars(Data, this.MidSpans, action);
                if (Owner.Settin.IsCalcJCL)
                {
                    type1 = BeamGangJinType.上部筋;
                }
                else
                {
                    type1 = BeamGangJinType.下部筋;
                }

                this.BarType = type1;
                this.BuildHookedBars(Data, this.BottomBars, action);
                // Walks the chain through Child instead of calling the base implementation.
                if (this.Child != null)
                {
                    this.Child.ProcessGroups(Data, action);
                }
            }

            /// <summary>
            /// Non-roof beam types return at once, which also skips the base implementation.
            /// </summary>
            internal override void ProcessGroups(Action<XieLaEntity> Func1)
            {
                if (!VerClass.IsRoofBeamType(Owner.BeamType))
                {
                    return;
                }

                if (!object.ReferenceEquals(this.ExtraEntity, null))
                {
                    Func1(this.ExtraEntity);
                }

                base.ProcessGroups(Func1);
            }

            /// <summary>
            /// Adds [from, to] ranges built from thirds of the span, then passes on; spans starting
            /// at or past a add nothing and stop the pass.
            /// </summary>
            internal override void SetUserLayers(List<int[]> UserX, int a)
            {
                // Example: Length 6000 gives num of about 2000.
                int num = BeamSettings.GeometryHelpers.RoundToTenth(this.Length * 0.3333);
                int x = StartPoint.X;
                if (x >= a)
                {
                    return;
                }

                bool flag = VerClass.IsSupportBeamType(Owner.BeamType);
                // A support beam computed for bottom bars, or any other beam computed for top
                // bars, gets the middle third; all other cases get the two end thirds.
                if ((flag && (Owner.CalcType == BeamGangJinType.下部筋)) || (!flag && (Owner.CalcType == BeamGangJinType.上部筋)))
                {
                    UserX.Add(new int[] { x + num, x + (num * 2) });
                }
                else
                {
                    UserX.Add(new int[] { x, x + num });
                    // When the first third already reaches a, the last third and the base call are
                    // skipped.
                    if ((x + num) >= a)
                    {
                        return;
                    }

                    UserX.Add(new int[] { x + (num * 2), x + this.Length });
                }

                base.SetUserLayers(UserX, a);
            }

            /// <summary>
            /// When the range [a, b] covers more than 70 percent of the span, BeamTwist.IsN
            /// decides; otherwise the base implementation does. Example: span 0 to 5000 and range 0
            /// to 4000 overlap 4000, above 3500.
            /// </summary>
            internal override bool CanPlace(int a, int b)
            {
                int x = StartPoint.X;
                int num2 = x + this.Length;
                x = Math.Max(a, x);
                num2 = Math.Min(num2, b);
                if ((num2 > x) && ((num2 - x) > (0.7 * this.Length)))
                {
                    return this.BeamTwist.IsN;
                }

                return base.CanPlace(a, b);
            }
        }
    }
}
