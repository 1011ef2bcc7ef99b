/*
 * Lays out bar splice positions and cut lengths along a beam for the derived beam calculators,
 * which override the empty virtual entry points. ComputeBeamPositions and ComputeBeamPositionsV2
 * step along from EX, fitting each splice into the allowed ranges in UserX. They then pass the
 * positions to Function4 and turn them into offsets. ComputeEvenSpacing, Function and Function2
 * split a length into pieces from the right, left or right end. Each of these records a lap region
 * in DaJieJiaGu when IsConDaJie is set, so that flag must be set before they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;

namespace UtilityBeam
{
	public class BeamComputeBase
	{
		protected IBeamConfigure Settin;
		protected BeamFocus Focus;
        protected BeamType BeamType;
		protected IBeamObj StartObj;
        protected BeamGangJinType CalcType;
		protected bool IsConDaJie = false;
		protected bool IsFenQuJiSuan = false;
		/// <summary>
		/// Lap strengthening regions as {start, length} pairs; stays null until AddDaJieJiaGu first
		/// adds one.
		/// </summary>
		protected List<int[]> DaJieJiaGu = null;
		private static readonly int RoundUnit = 100;
		#region 额外操作辅助

		protected bool IsWL
		{
		    get { return VerClass.IsSlabBeamType(BeamType); }
		}
		/// <summary>
		/// Creates the list on first use, so readers must allow DaJieJiaGu to be null when no lap
		/// region was recorded.
		/// </summary>
		protected void AddDaJieJiaGu(int SX, int Len)
		{
			if (DaJieJiaGu == null) DaJieJiaGu = new List<int[]>();
			DaJieJiaGu.Add(new int[]{SX, Len});
		}
		#endregion

		#region 主函数
		/// <summary>
		/// 计算开始
		/// </summary>
		/// <param name="func">定义梁的绘图函数</param>
		/// <param name="func1">定义侧面抗扭筋的函数</param>
		/// <param name="IsReCalc">是否平齐绘制</param>
		public virtual void StartCalc(Action<LayerKey, BeamGangJinType, int, HookModel[], List<double[]>> func, Action<XieLaEntity> func1, bool IsReCalc)
		{
		}

		public virtual void CalcGuJinDaJie(Action<BeamRingJin> Func, List<int[]> djJiaGu)
		{
		}

		public virtual BeamJieTouEnum CalcJieTou(List<int>[] JieTouX, Grand.JB_ZJ jz, int[] Data)
		{
			return BeamJieTouEnum.无;
		}
		#endregion

		#region 依赖函数
		public BeamComputeBase()
		{
			IsConDaJie = false;
			IsFenQuJiSuan = false;
			DaJieJiaGu = null;
		}

		/// <summary>
		/// Focus is not assigned here, and the three flag fields are reset to the same defaults as
		/// the parameterless constructor.
		/// </summary>
		public BeamComputeBase(IBeamConfigure settin, IBeamObj obj, BeamType BType, BeamGangJinType calcType)
		{
			IsConDaJie = false;
			IsFenQuJiSuan = false;
			DaJieJiaGu = null;
			Settin = settin;
			StartObj = obj;
			CalcType = calcType;
		    BeamType = BType;
		}

		/// <summary>
		/// Divides by b, adds 0.01, then rounds (or floors when c is true) and scales back up.
		/// RoundTo(1234, 100, true) gives 12.35 floored to 12, so 1200; RoundTo(1260, 100) gives
		/// 12.61 rounded to 13, so 1300.
		/// </summary>
		private int RoundTo(double a, int b = 10, bool c = false)
		{
		    double num = a / (double)b + 0.01;
		    a = Math.Round((!c ? num : Math.Floor(num)), 0);
		    return (int)a * b;
		}
	   	/// <param name="UserX">用户自定义线路</param>
	   	/// <param name="SX">梁左边起始点</param>
	   	/// <param name="EX">梁右边结束点</param>
	   	/// <param name="RightBasic">梁右侧起始基准</param>
	   	/// <param name="Len">右侧偏移</param>
	   	/// <param name="HoldDis">起始保护层距离</param>
	   	/// <param name="MinLen">最小间距</param>
	   	/// <param name="DisArr">钢筋间距数组</param>
	   	/// <param name="MaxDis">最大拖长</param>
	   	internal List<int> ComputeBeamPositions(List<int[]> UserX, int SX, int EX, int RightBasic, int Len, int HoldDis, int MinLen, int[] DisArr, int MaxDis, bool needAdd)
		{
			// Returns null, not an empty list, when there are no allowed ranges, so callers must
			// test for null.
			if (UserX.Count == 0) return null;
			List<int> JieTou = new List<int>();
			int LeftLen = RightBasic - EX;
			int UPos = 0;
			// CalcLen is an absolute coordinate. It starts half a lap length past EX - Len, and
			// each step adds a spacing minus MinLen so that neighbouring laps overlap.
			int CalcLen = EX - Len + MinLen / 2;
			bool flag;
			int nowDis;
			int num, i, j;
			int Ex0;
			do
			{
			    // Once every range has been used, steps by DisArr[0] - MinLen. If that would pass
			    // LeftLen, it snaps to the remaining distance floored to whole RoundUnit steps.
			    if (UPos >= UserX.Count)
			    {
			        if (CalcLen + DisArr[0] - MinLen < LeftLen)
			        {
			            CalcLen += DisArr[0] - MinLen;
			        }
			        else
			        {
			            CalcLen += RoundTo(LeftLen - CalcLen, RoundUnit, true) - MinLen;
			        }
			        if (CalcLen > 0)
			        {
			            JieTou.Add(CalcLen);
			        }
			    }
			    else
			    {
			        if (CalcLen + DisArr[0] < UserX[UPos][1])
			        {
			            if (UPos < 0 || CalcLen + DisArr[0] - MinLen < UserX[UPos][1] || UserX[UPos][1] - CalcLen < DisArr.Last<int>() ||
			                UserX[UPos][1] + DisArr[0] - MinLen < UserX[UPos + 1][0])
			            {
			                CalcLen += DisArr[0] - MinLen;
			                if (CalcLen > 0 && CalcLen < RightBasic)
			                    JieTou.Add(CalcLen);
			            }
			            else
			            {
			                CalcLen += RoundTo(UserX[UPos][1] - CalcLen, RoundUnit, true) - MinLen;
			                JieTou.Add(CalcLen);
			            }
			        }
			        else
			        {
			            // Tries each spacing in DisArr in order against the ranges from UPos on,
			            // and keeps the first step that lands inside a range [start, end]. On the
			            // first spacing pass, num records the range index to fall back to.
			            flag = false;
			            num = UPos + 1;
			            for (nowDis = 0; nowDis < DisArr.Length; nowDis++)
			            {
			                j = DisArr[nowDis];
			                for (i = UPos; i < UserX.Count; i++)
			                {
			                    if (nowDis == 0) num = i;
			                    if (CalcLen + j - MinLen < UserX[i][0])
			                    {
			                        if (nowDis == 0) num = i - 1;
			                        break;
			                    }
			                    if (CalcLen + j - MinLen > UserX[i][1]) continue;
			                    CalcLen += j - MinLen;
			                    JieTou.Add(CalcLen);
			                    flag = true;
			                    UPos = i;
			                    break;
			                }
			                if (flag) break;
			            }
			            // When no spacing fits a range, it snaps to the end of range num or takes
			            // a plain first-spacing step. It then clamps the position so it does not
			            // pass RightBasic - SX*10.
			            if (!flag)
			            {
			                if (num < 0 || num >= UserX.Count) num = 0;
			                UPos = num;
			                double na = UserX[num][1];
			                if (num * 2 + 1 >= 0 && CalcLen + DisArr[0] >= na &&
			                    na - CalcLen >= DisArr.Last<int>())
			                {
			                    CalcLen += RoundTo(na - CalcLen, RoundUnit, true);
			                }
			                else
			                {
			                    CalcLen += DisArr[0] - MinLen;
			                }
			                JieTou.Add(CalcLen);
			                if (JieTou.Last<int>() > EX + LeftLen - SX*10)
			                {
			                    JieTou[JieTou.Count - 1] = RightBasic - SX*10;
			                    CalcLen = JieTou.Last<int>();
			                }
			            }
			        }
			    }
			} while (DisArr[0] < RightBasic - JieTou.Last<int>() + HoldDis);
		    if (RightBasic - JieTou.Last<int>() - MinLen/2 > DisArr[0])
		    {
		        JieTou.Add(JieTou.Last<int>() + DisArr[0] - MinLen);
			}
			// Function4 records lap regions and, unless needAdd is set, removes the splice windows
			// from UserX, which changes the caller's list.
			Function4(JieTou, UserX, MaxDis, MinLen, needAdd);
			Ex0 = EX;
			// Turns absolute positions into distances from the previous kept position, starting at
			// EX. For example, EX 2000 and positions [5000, 9000] become [3000, 4000]; a position
			// below the running base is left absolute.
			for (int t = 0; t < JieTou.Count; t++)
			{
			    int num8 = JieTou[t] - Ex0;
			    if (num8 < 0) continue;
			    Ex0 = JieTou[t];
			    JieTou[t] = num8;
			}
			return JieTou;
		}

	   internal List<int> ComputeBeamPositionsV2(List<int[]> UserX, int SX, int EX, int RightBasic, int Len, int HoldDis, int MinLen, int[] DisArr, int MaxDis, bool needAdd)
	   {
	   			if (UserX.Count == 0) return null;
				List<int> JieTou = new List<int>();
				int LeftLen = RightBasic - EX;
				int UPos = 0;
				int CalcLen = EX - Len + MinLen / 2;
				bool flag;
				int nowDis;
				int num, i, j;
				int Ex0;
				do
				{
				    if (UPos >= UserX.Count)
				    {
				        if (CalcLen + DisArr[0] - MinLen < LeftLen)
				        {
				            CalcLen += DisArr[0] - MinLen;
				        }
				        else
				        {
				            CalcLen += RoundTo(LeftLen - CalcLen, RoundUnit, true) - MinLen;
				        }
				        if (CalcLen > 0)
				        {
				            JieTou.Add(CalcLen);
				        }
				    }
				    else
				    {
				        if (CalcLen + DisArr[0] < UserX[UPos][1])
				        {
				            if (UPos < 0 || CalcLen + DisArr[0] - MinLen < UserX[UPos][1] || UserX[UPos][1] - CalcLen < DisArr.Last<int>() ||
				                UserX[UPos][1] + DisArr[0] - MinLen < UserX[UPos + 1][0])
				            {
				                CalcLen += DisArr[0] - MinLen;
				                // Unlike ComputeBeamPositions, this branch stores the step length
				                // DisArr[0] - MinLen rather than the absolute CalcLen, and it
				                // limits by LeftLen rather than RightBasic.
				                if (CalcLen > 0 && CalcLen < LeftLen)
				                    JieTou.Add(DisArr[0] - MinLen);
				            }
				            else
				            {
				                CalcLen += RoundTo(UserX[UPos][1] - CalcLen, RoundUnit, true) - MinLen;
				                JieTou.Add(CalcLen);
				            }
				        }
				        else
				        {
				            flag = false;
				            num = UPos + 1;
				            for (nowDis = 0; nowDis < DisArr.Length; nowDis++)
				            {
				                j = DisArr[nowDis];
				                for (i = UPos; i < UserX.Count; i++)
				                {
				                    if (nowDis == 0) num = i;
				                    if (CalcLen + j - MinLen < UserX[i][0])
				                    {
				                        if (nowDis == 0) num = i - 1;
				                        break;
				                    }
				                    if (CalcLen + j - MinLen > UserX[i][1]) continue;
				                    CalcLen += j - MinLen;
				                    JieTou.Add(CalcLen);
				                    flag = true;
				                    UPos = i;
				                    break;
				                }
				                if (flag) break;
				            }
				            if (!flag)
				            {
				                if (num < 0 || num >= UserX.Count) num = 0;
				                UPos = num;
				                double na = UserX[num][1];
				                if (num * 2 + 1 >= 0 && CalcLen + DisArr[0] - MinLen >= na &&
				                    na - CalcLen >= DisArr.Last<int>())
				                {
				                    CalcLen += RoundTo(na - CalcLen, RoundUnit, true);
				                }
				                else
				                {
				                    CalcLen += DisArr[0] - MinLen;
				                }
				                JieTou.Add(CalcLen);
				                // The clamp limit here is LeftLen - SX*10, with no EX offset.
				                if (JieTou.Last<int>() > LeftLen - SX*10)
				                {
				                    JieTou[JieTou.Count - 1] = LeftLen - SX*10;
				                    CalcLen = JieTou.Last<int>();
				                }
				            }
				        }
				    }
				} while (DisArr[0] < RightBasic - JieTou.Last<int>() + HoldDis);
				if (RightBasic - JieTou.Last<int>() - MinLen/2 > DisArr[0])
				{
			        JieTou.Add(JieTou.Last<int>() + DisArr[0] - MinLen);
				}
				Function4(JieTou, UserX, MaxDis, MinLen, needAdd);
				Ex0 = EX;
				for (int t = 0; t < JieTou.Count; t++)
				{
				    int num8 = JieTou[t] - Ex0;
				    if (num8 < 0) continue;
				    Ex0 = JieTou[t];
				    JieTou[t] = num8;
				}
				return JieTou;
	   }
		/// <summary>
		/// 分析和计算已有钢筋的位置
		/// </summary>
		/// <param name="X">已有钢筋位置</param>
		/// <param name="UserX">用户自定义范围</param>
		/// <param name="Len">处理范围</param>
		/// <param name="MinLen">接头长度</param>
		/// <param name="needAdd">为真时不裁剪用户自定义范围</param>
		private void Function4(List<int> X, List<int[]> UserX, int Len, int MinLen, bool needAdd)
		{
			foreach (int pos in X)
			{
				// Records a lap region of length MinLen centred on each position, before the
				// needAdd check, so it happens in both modes.
				if (IsConDaJie && MinLen > 0)
					AddDaJieJiaGu(pos - MinLen/2, MinLen);
			    if (needAdd) continue;
			    
				// The window [pos - Len, pos + Len] is cut out of every range it overlaps. Ends
				// within 5 of the range edges count as fully covered.
				int minLeft = pos - Len;
				int maxLeft = pos + Len;
				int i = 0;
				while (i < UserX.Count)
				{
					int[] t = UserX[i].ToArray();
					var timeItem = UserX[i][0];
					var nowLen = UserX[i][1];
					var now = Math.Max(minLeft, timeItem);
					var max = Math.Min(maxLeft, nowLen);
					if (now > max)
					{
					    i++;
					    continue;
					}
					var leftM = Math.Abs(now - timeItem);
					var rightM = Math.Abs(max - nowLen);
					// For example, range [1000, 5000] with pos 3000 and Len 500 gives the window
					// [2500, 3500], which lies inside the range. The else branch splits it into
					// [1000, 2500] and [3500, 5000].
					if (leftM < 5 && rightM < 5)
					{
					    // The post-decrement makes the later i++ land on the element that moved
					    // into the removed slot.
					    UserX.RemoveAt(i--);
					}
					else if (leftM < 5 && rightM > 5)
					{
					    UserX[i][0] = max;
					}
					else if (leftM > 5 && rightM < 5)
					{
						UserX[i][1] = now;
					}
					else
					{
						int num5 = t[1];
						UserX[i][1] = now;

						if (i + 1 == UserX.Count)
						{
						    UserX.Add(new int[]{max, num5});
						    break;
						}

						int[] newR = new int[2];
						newR[0] = max;
						newR[1] = num5;
						// Inserts the right-hand piece after the trimmed range; the i++ below then
						// steps past it, so the same position does not test it again.
						UserX.Insert(++i, newR);
					}
				    i++;

				}		
			}
		}

		/// <summary>
		/// 计算当前的箍筋定位
		/// </summary>
		internal List<int> ComputeEvenSpacing(int LeftX, int RightX, int HoldDis, int ZJJHoldLen, int MaxDis, int MinLen)
		{
			List<int> Pos = new List<int>();
			// The first step from RightX is shorter by half a lap and ZJJHoldLen; later steps are
			// MaxDis - MinLen.
			int nowJuli = MaxDis - MinLen/2 - ZJJHoldLen;
			int LeftLen = RightX - LeftX;
			int JuLiCalc = 0;
			while (LeftLen > 0)
			{
				JuLiCalc += nowJuli;
				int nowX = RightX - JuLiCalc;
				// Stops once a lap centred at nowX would extend left of LeftX. For example, LeftX
				// 0, RightX 20000, MaxDis 9000, MinLen 1000 and ZJJHoldLen 500 give steps of 8000,
				// so 12000, then 4000, then -4000 stops the loop.
				if (nowX - MinLen/2 < LeftX)
				{
                    break;
				}
				Pos.Add(nowX - LeftX);
				if (IsConDaJie && MinLen > 0)
				    AddDaJieJiaGu(Pos.Last() - MinLen/2, MinLen);
				
				LeftLen -= nowJuli;
				nowJuli = MaxDis - MinLen;
			}
			// Positions are collected right to left relative to LeftX, then reversed into
			// ascending order, giving [4000, 12000] in the example above.
			Pos.Reverse();
			return Pos;
		}
		#endregion
		/// <summary>
		/// Appends piece lengths, not positions, walking right from SX. The first piece is YcLen
		/// less the start hook and half a lap; later pieces are YcLen - JtLen.
		/// </summary>
		protected void Function(List<int> JieTou, int SX, int EX, int SHookLen, int EHookLen, int YcLen, int JtLen)
		{
			int num = EX - SX;
			int var = YcLen - SHookLen - JtLen / 2;
			int num2 = SX;
			while (num > 0)
			{
				num -= var;
				// Stops when the remainder, less half a lap, is 10 or less, so no very short last
				// piece is produced.
				if (num - JtLen * 0.5 <= 10.0)
				{
					return;
				}
				if (num < 0)
				{
					return;
				}
				JieTou.Add(var);
				num2 += var;
				if (IsConDaJie && JtLen > 0)
					AddDaJieJiaGu(num2 - JtLen / 2, JtLen);
				var = YcLen - JtLen;
				// If the rest of the span plus the end hook is longer than one bar but the next
				// full piece would pass EX, adds one piece from YcLen*0.5 passed through
				// Assist.ToInt and ends the loop.
				if (EX - num2 + EHookLen > YcLen && num2 + var > EX)
				{
					var = Assist.ToInt(YcLen * 0.5, 500, 0.001);
					JieTou.Add(var);
					num2 += var;
					if (IsConDaJie && JtLen > 0)
						AddDaJieJiaGu(num2 - JtLen / 2, JtLen);
					num = 0;
				}
				if (num2 + var > EX)
				{
					return;
				}
			}
		}

		/// <summary>
		/// Walks left from EX, cutting YcLen - JtLen/2 - EHookLen first and YcLen - JtLen after,
		/// and records a lap centred on each cut. When the next cut would pass SX, the span left
		/// over is added if it is longer than half a lap.
		/// </summary>
		protected void Function2(List<int> JieTou, int SX, int EX, int SHookLen, int EHookLen, int YcLen, int JtLen)
		{
			int num = YcLen - JtLen / 2 - EHookLen;
			for (;;)
			{
				if (EX - num < SX)
				{
					if (EX - SX > JtLen / 2)
					{
						JieTou.Add(EX - SX);
						if (IsConDaJie && JtLen > 0)
							AddDaJieJiaGu(EX - JtLen / 2, JtLen);
					}
					break;
				}
				if (IsConDaJie && JtLen > 0)
						AddDaJieJiaGu(EX - num - JtLen / 2, JtLen);
				JieTou.Add(num);
				EX -= num;
				num = YcLen - JtLen;
			}
			// Drops the first entry and reverses the list, so the lengths come out ordered from
			// the SX end.
			JieTou.RemoveAt(0);
			JieTou.Reverse();
		}
	}
}
