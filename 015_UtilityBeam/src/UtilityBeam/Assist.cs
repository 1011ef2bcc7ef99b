/*
 * Holds numeric helpers: one rounds a value to a multiple of a step, and the others build index
 * arrays for a given element count. SpreadIndices fills an identity index array and zeroes chosen
 * entries, except that a keep count of 2 goes to PickAlternateIndices, which samples the ordering
 * built by InterleaveIndices.
 */
#pragma warning disable IDE0060 // 删除未使用的参数
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using Snowe;
using Snowe.JpbClass;

namespace UtilityBeam {
	public static class Assist {
		/// <summary>
		/// 获取对齐并格式化的数值
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int ToInt(this double num, int xishu, double canshu = 0.001) {
			// The small canshu offset pushes exact halves upward past the default to-even
			// rounding: 2.5 with step 1 gives 3, not 2; 47 with step 5 gives 45.
			num = Math.Round(num / xishu + canshu, 0);
			return (int)num * xishu;
		}

		/// <summary>
		/// 返回数组对应的序号，依次用于重要参数、对齐参数
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int[] SpreadIndices(int count, int keep) {
			if (keep == 2) return PickAlternateIndices(count);

			if (count < 2)
				return new int[1];
			if (count == 2)
				return new int[2] { 0, 1 };

			int[] indices = new int[count];
			bool islow;

			for (int i = 0; i < count; i++)
				indices[i] = i;

			// Below this, at most one symmetric pair of entries is zeroed in the loop, because
			// islow flips after the first zeroing; an odd count may also zero the middle entry.
			// Example: count 5, keep 3 gives {0,0,2,0,4}; count 6, keep 3 gives {0,0,2,3,0,5}.
			if (keep >= count) return indices;

			if (keep > 2)
				keep = keep - 2;
			islow = true;
			if (count % 2 > 0) {
				int mid = (count - 1) / 2, n = 1;//n为正向

				if (keep % 2 > 0)
					keep--;
				else
					indices[mid] = 0;
				keep /= 2;
				for (int i = mid - 1; i > 0; i--) {
					if (keep == 0 & islow) {
						indices[i] = 0;
						indices[mid + 1] = 0;
						islow = !islow;
					} else
						keep--;
					mid += n;
				}
			} else {
				int mid = count / 2 - 1, upper = mid + 1;

				if (keep % 2 > 0) {
					keep--;
					mid--;
					upper++;
				}
				keep /= 2;
				for (int i = mid; i > 0; i--) {
					if (keep == 0 & islow) {
						indices[i] = 0;
						indices[upper] = 0;
						islow = !islow;
					} else
						keep--;
					upper++;
				}
			}
			return indices;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int[] InterleaveIndices(int count) {
			int half = count, remaining = 0;

			if (half % 2 > 0) {
				remaining = 1;
				half--;
			}
			half /= 2;
			remaining += half;

			int[] indices = new int[count];

			int index = 0;

			for (int i = 0; i < half; i++) {
				indices[index] = i;
				index += 2;
			}

			index = 1;
			int index2 = count - 1;
			while (remaining > 0) {
				remaining--;
				if (index >= count)
					index--;
				indices[index] = index2;
				index += 2;
				index2--;
			}
			return indices;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int[] PickAlternateIndices(int count) {
			if (count < 2)
				return new int[1];
			if (count == 2)
				return new int[2] { 0, 1 };

			int[] interleaved = InterleaveIndices(count), picked = new int[0];

			int index = 0;
			// Takes positions i and i+1 in every block of four, skipping i+1 near the end; count 6
			// picks {0,5,2}.
			for (int i = 0; i < count; i += 4) {
				Array.Resize(ref picked, index + 1);
				picked[index] = interleaved[i];
				index++;
				if (i < count - 2) {
					Array.Resize(ref picked, index + 1);
					picked[index] = interleaved[i + 1];
					index++;
				}
			}
			return picked;
		}
	}
}
