/*
 * Pulls the text that follows a leading run of numeric and marker characters, after optional text
 * substitutions. The leading run has its "=" signs removed and is then rewritten in place by the
 * private reducers: parentheses first, then multiply/divide, the word-based add/subtract step,
 * comparisons, logic and max/min. Each reducer repeatedly matches "number operator number" and
 * replaces the first match with its result until nothing matches, so later steps see what earlier
 * ones produced. The reduced run only decides whether the remaining text is returned or an empty
 * string is.
 */
#pragma warning disable IDE0060 // 删除未使用的参数
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Snowe;
using Snowe.JpbClass;

namespace UtilityBeam {
	public static class Analyzing {
		/// <summary>
		/// 返回除去开头的垃圾项的字符串
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string ReduceArithmeticText(string text, params object[] replacements) {
			if (text == null || text.Trim() == "")
				return "";

			string pattern;
			Match match;
			string head, rest, expression;

			// Replacement arguments are read as old/new pairs at even/odd positions; an unpaired
			// last element is ignored and an empty old value is skipped.
			if (replacements != null)
				if (replacements.Length > 1)
					for (int i = 1; i < replacements.Length; i += 2) {
						var t = replacements[i - 1].ToString();
						if (t == "")
							continue;
						var t2 = replacements[i].ToString();
						text = text.Replace(t, t2);
					}

			pattern = @"^[=＝%％平大小\d.．]+";
			pattern = @"(" + pattern + @")";
			if (!Regex.IsMatch(text, pattern))
				return "";

			// For example "=12abc" gives head "=12" and rest "abc"; "12" alone leaves rest empty,
			// so "0" is returned.
			match = Regex.Match(text, pattern, RegexOptions.IgnoreCase);
			head = match.Value;//值
			rest = text.Substring(match.Index + head.Length).Trim();
			if (rest == "")
				return @"0";
			expression = "";
			if (text != null)
				expression = head.Replace(@"=", "");
			ReduceParentheses(ref expression);
			ReduceMultiplyDivide(ref expression);
			ReduceAddSubtract(ref expression);
			ReduceComparisons(ref expression);
			ReduceLogic(ref expression);
			ReduceMaxMin(ref expression);

			// The remaining text is returned only when the reduced head is still non-empty.
			if (expression == "")
				return "";
			return rest;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static double ToNumber(this string text) {
			return Grand.Text.Val(text);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ReduceAddSubtract(ref string text) {
			var kuohao = @"(\-?[0-9.]+)";
			string yuanshi = kuohao + @"(小于|不大于|小于|大于|不小于|大于|等于)" + kuohao;
			while (Regex.IsMatch(text, yuanshi)) {
				var match = Regex.Match(text, yuanshi);
				var left = ToNumber(match.Groups[1].Value);
				var op = match.Groups[2].Value;
				var right = ToNumber(match.Groups[3].Value);


				string result = "";
				switch (op) {
				case "大于":
					result = (left - right).ToString();
					break;
				case "小于":
					result = (left + right).ToString();
					break;
				}
				text = new Regex(yuanshi).Replace(text, result.ToString(), 1);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ReduceMultiplyDivide(ref string text) {
			var kuohao = @"(\-?[0-9.]+)";
			string yuanshi = kuohao + @"(乘|除)" + kuohao;
			while (Regex.IsMatch(text, yuanshi)) {
				var match = Regex.Match(text, yuanshi);
				var left = ToNumber(match.Groups[1].Value);
				var op = match.Groups[2].Value;
				var right = ToNumber(match.Groups[3].Value);


				string result = "";
				// If either operand is zero the result stays "" and the whole match is removed;
				// "6乘2" becomes "12" and "0乘5" disappears.
				if (left != 0 & right != 0) {
					switch (op) {
					case "乘":
						result = (left * right).ToString();
						break;
					case "除":
						result = (left / right).ToString();
						break;
					}
				}
				text = new Regex(yuanshi).Replace(text, result.ToString(), 1);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ReduceComparisons(ref string text) {
			var kuohao = @"(\-?[0-9.]+)";
			string yuanshi = kuohao + @"(大|小|不大|不小|=)" + kuohao;
			while (Regex.IsMatch(text, yuanshi)) {
				var match = Regex.Match(text, yuanshi);
				var left = ToNumber(match.Groups[1].Value);
				var op = match.Groups[2].Value;
				var right = ToNumber(match.Groups[3].Value);


				string result = "假";
				switch (op) {
				case "大":
					if (left > right)
						result = "真";
					break;
				case "小":
					if (left < right)
						result = "真";
					break;
				case "不小":
					if (left >= right)
						result = "真";
					break;
				case "不大":
					if (left <= right)
						result = "真";
					break;
				case "=":
					if (left == right)
						result = "真";
					break;
				}
				text = new Regex(yuanshi).Replace(text, result.ToString(), 1);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ReduceLogic(ref string text) {
			var kuohao = @"(\-?[0-9.]+)";
			string yuanshi = kuohao + @"(并|或)" + kuohao;
			while (Regex.IsMatch(text, yuanshi, RegexOptions.IgnoreCase)) {
				var match = Regex.Match(text, yuanshi, RegexOptions.IgnoreCase);
				var left = ToNumber(match.Groups[1].Value);
				var op = match.Groups[2].Value.ToLower();
				var right = ToNumber(match.Groups[3].Value);

				string result = "假";
				switch (op) {
				case "并":
					if (left > 0 & right > 0)
						result = "真";
					break;
				case "或":
					if (left > 0 | right > 0)
						result = "真";
					break;
				}
				text = new Regex(yuanshi, RegexOptions.IgnoreCase).Replace(text, result.ToString(), 1);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ReduceMaxMin(ref string text) {
			var kuohao = @"(\-?[0-9.]+)";
			string yuanshi = kuohao + @"(最大|最小)" + kuohao;
			while (Regex.IsMatch(text, yuanshi, RegexOptions.IgnoreCase)) {
				var match = Regex.Match(text, yuanshi, RegexOptions.IgnoreCase);
				var left = ToNumber(match.Groups[1].Value);
				var op = match.Groups[2].Value.ToLower();
				var right = ToNumber(match.Groups[3].Value);

				string result = @"0";
				switch (op) {
				case "最大":
					if (left > right)
						result = match.Groups[1].Value;
					else
						result = match.Groups[3].Value;
					break;
				case "最小":
					if (left > right)
						result = match.Groups[3].Value;
					else
						result = match.Groups[1].Value;
					break;
				}
				text = new Regex(yuanshi, RegexOptions.IgnoreCase).Replace(text, result.ToString(), 1);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ReduceParentheses(ref string text) {
			var yuanshi = @"\(([^)(]*)\)";
			while (Regex.IsMatch(text, yuanshi)) {
				var match = Regex.Match(text, yuanshi);
				var inner = match.Groups[1].Value;
				ReduceMultiplyDivide(ref inner);
				ReduceAddSubtract(ref inner);
				ReduceComparisons(ref inner);
				ReduceLogic(ref inner);
				ReduceMaxMin(ref inner);
				text = new Regex(yuanshi).Replace(text, inner, 1);
			}
		}
	}
}
