/*
 * An entity that places a rebar label: an optional number inside a circle above a multi-line
 * description, rotated about one grip point. NormalizeText filters description text in the
 * constructor and in every description setter. It keeps only lines that match one pattern, and
 * CollectJianTu reuses that pattern to turn the stored lines into JianTu records. Draw and
 * ReceiveInput share text indices, 0 for the number and anything else for the description.
 * WriteFiele and ReadFiele must keep the same field order.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace EvroZo
{
	[SnowAttribute(IsOutBook = true)]
	public class SteelFenBu : Entity
	{
		private Point2d position;

		private string number;

		private string description;

		/// <summary>
		/// Index 0 is the number's text height and index 1 the description's; both start at 200.
		/// </summary>
		private int[] textHeights;

		/// <summary>
		/// Stored in radians; the Angle property converts to and from whole degrees.
		/// </summary>
		private Double angle;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SteelFenBu()
		{
			number = "";
			description = "";
			textHeights = new int[]
			{
				200,
				200
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SteelFenBu(Point2d pt, Double a, string hao, string txt)
		{
			number = "";
			description = "";
			textHeights = new int[]
			{
				200,
				200
			};
			number = hao.Trim();
			description = NormalizeText(txt);
			position = pt;
			angle = a;
		}

		/// <summary>
		/// Only the description takes part; number, position, angle and heights are ignored.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Identical(object e)
		{
			if (e == null)
			{
				return false;
			}
			bool result;
			if (e is SteelFenBu)
			{
				SteelFenBu o = (SteelFenBu)e;
				result = (o.description == description);
			}
			else
			{
				result = false;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string NormalizeText(string a)
		{
			string text;
			if (string.IsNullOrWhiteSpace(a))
			{
				text = "";
			}
			else
			{
				// Optional parenthesised prefix, then "cang" digits, '#', "shu" up to the first
				// 'X', "chang" of digits, dots, plus or minus, and "leixing" trailing non-digits.
				// For "(A)2#12X3500mm" the kept line is "2#12X3500mm", so the prefix is dropped.
				string pattern = "^(\\([^)]+\\))?(?<cang>\\d+)#(?<shu>[^X]+)X(?<chang>[\\d.+\\-]+)(?<leixing>[\\D]*)$";
				string[] array = a.Split(new char[]
				{
					'\n'
				});
				// Lines that do not match are discarded, so input with no matching line yields an
				// empty description.
				string text2 = "";
				string[] array2 = array;
				for (int i = 0; i < array2.Length; i++)
				{
					string input = array2[i];
					if (Regex.IsMatch(input, pattern))
					{
						Match match = Regex.Match(input, pattern);
						if (match.Groups["cang"].Value != "" && match.Groups["chang"].Value != "")
						{
							// A break goes only between kept lines, never before the first.
							if (text2 != "")
							{
								text2 += '\n';
							}
							text2 = text2 + match.Groups["cang"].Value + "#" + match.Groups["shu"].Value + "X" + match.Groups["chang"].Value + match.Groups["leixing"].Value;
						}
					}
				}
				text = text2;
			}
			return text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Draw(Geometry g)
		{
			g.PushMatrix();
			g.Translated(position.To3d());
			g.Rotated(new Vector3d(0.0, 0.0, 1.0), angle);
			// The number's text box is treated as width by height; num is its half-diagonal. With
			// width 700 and height 200 that is the length of (350, 100), about 364, so the circle
			// centred at (0, num) with radius num touches the origin. Height / 2 is integer
			// division.
			double stringWidth = Geometry.GetStringWidth(Name, (double)textHeights[0], 0.7);
			double num = new Vector2d(stringWidth / 2.0, (double)(textHeights[0] / 2)).Length();
			// The circled number is drawn only when a number is set; the description is always
			// drawn at the origin.
			if (!string.IsNullOrWhiteSpace(number))
			{
				g.EditText(0);
				g.DrawString(Name, new Point3d(0.0, num, 0.0), (double)textHeights[0], 0.0, 0.7, 5);
				g.DrawCircle(new Point3d(0.0, num, 0.0), num);
			}
			g.EditText(1);
			g.DrawMString(JB.Replace(DescriptionText, false), default(Point3d), (double)textHeights[1], 0.0, 0.7, 9);
			g.PopMatrix();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool ReceiveInput(string txt, object data)
		{
			// data must be a boxed int, or the cast throws; 0 edits the number, any other value
			// edits the description.
			int num = (int)data;
			if (num == 0)
			{
				Name = txt;
			}
			else
			{
				// The text goes through JB.Replace with true and then NormalizeText via the
				// setter, while Draw applies JB.Replace with false.
				DescriptionText = JB.Replace(txt, true);
			}
			return true;
		}

		[Browsable(false)]
		internal string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				string result;
				// Returns a single space rather than an empty string when no number is set;
				// NumString returns "" in that case.
				if (string.IsNullOrWhiteSpace(number))
				{
					result = " ";
				}
				else
				{
					result = number;
				}
				return result;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Trim throws on a null value.
				value = value.Trim();
				if (value == " ")
				{
					value = "";
				}
				number = value.Trim();
			}
		}

		[Browsable(false)]
		internal string DescriptionText
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				string result;
				if (string.IsNullOrWhiteSpace(description))
				{
					result = " ";
				}
				else
				{
					result = description;
				}
				return result;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				description = NormalizeText(value);
			}
		}

		[DisplayName("编号"), Category("钢筋文字"), EntityAttribute(Matching = true)]
		public string NumString
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				string result;
				if (string.IsNullOrWhiteSpace(number))
				{
					result = "";
				}
				else
				{
					result = number;
				}
				return result;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				value = value.Trim();
				if (value == " ")
				{
					value = "";
				}
				number = value.Trim();
			}
		}

		[DisplayName("钢筋描述"), Category("钢筋文字"), Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor)), EntityAttribute(Matching = true)]
		public string Text2
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				string result;
				if (string.IsNullOrWhiteSpace(description))
				{
					result = "";
				}
				else
				{
					// Lines are joined with '#' for single-line display in the property grid.
					result = description.Replace('\n', '#');
				}
				return result;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				description = NormalizeText(value.Replace('#', '\n'));
			}
		}

		[DisplayName("编号字高"), Category("钢筋文字"), EntityAttribute(Matching = true)]
		public int TextHeight1
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return textHeights[0];
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Negative values are made positive and the result is at least 10: -5 becomes 10
				// and -300 becomes 300. Math.Abs throws OverflowException for int.MinValue.
				textHeights[0] = Math.Max(10, Math.Abs(value));
			}
		}

		[DisplayName("描述字高"), Category("钢筋文字"), EntityAttribute(Matching = true)]
		public int TextHeight2
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return textHeights[1];
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				textHeights[1] = Math.Max(10, Math.Abs(value));
			}
		}

		[DisplayName("角度"), Category("钢筋文字"), EntityAttribute(Matching = true)]
		public int Angle
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Truncates toward zero: 0.5 rad is about 28.6 degrees and reads back as 28.
				return (int)(angle / 3.1415926535897931 * 180.0);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				angle = (double)value / 180.0 * 3.1415926535897931;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void GetGripPoints(List<Grip> grips)
		{
			// A single grip at the insertion point; MoveGripPoints ignores which grip it receives.
			grips.Add(new Grip(this, position.To3d(), 0));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void MoveGripPoints(Grip g, Vector3d offset)
		{
			position += offset;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void WriteFiele(SnowFile f)
		{
			base.WriteFiele(f);
			// Format version 1. ReadFiele reads the angle only when the stored version is above 0.
			f.WriteInt16(1);
			f.WritePoint2d(position);
			f.WriteInt32(textHeights[0]);
			f.WriteInt32(textHeights[1]);
			f.WriteDouble(angle);
			f.WriteString(number);
			f.WriteString(description);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ReadFiele(SnowFile f)
		{
			base.ReadFiele(f);
			short num = f.ReadInt16();
			position = f.ReadPoint2d();
			textHeights[0] = f.ReadInt32();
			textHeights[1] = f.ReadInt32();
			// Data written with version 0 has no angle, so angle keeps its current value.
			if (num > 0)
			{
				angle = f.ReadDouble();
			}
			number = f.ReadString();
			description = f.ReadString();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Transform(Matrax3d m)
		{
			// Only the position is transformed; angle and text heights stay as they are.
			position = position.Transform(m);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void CollectJianTu(List<object> outS)
		{
			if (!string.IsNullOrWhiteSpace(description))
			{
				// Same pattern as NormalizeText, applied to the already normalized description.
				string pattern = "^(\\([^)]+\\))?(?<cang>\\d+)#(?<shu>[^X]+)X(?<chang>[\\d.+\\-]+)(?<leixing>[\\D]*)$";
				string[] array = description.Split(new char[]
				{
					'\n'
				});
				string[] array2 = array;
				for (int i = 0; i < array2.Length; i++)
				{
					string input = array2[i];
					if (Regex.IsMatch(input, pattern))
					{
						Match match = Regex.Match(input, pattern);
						if (match.Groups["cang"].Value != "" && match.Groups["chang"].Value != "")
						{
							// Each matching line yields one record. For "2#12X3500" it gets Cang
							// from "2", JB from "12" and SL from "3500", with LEN holding Cang as
							// text, all tagged with the label's number.
							JianTu jianTu = new JianTu();
							jianTu.BH = number;
							jianTu.BZ = "";
							jianTu.Cang = (int)UtilityB.Val(match.Groups["cang"].Value);
							jianTu.JB = new JB_ZJ(match.Groups["shu"].Value);
							jianTu.SL = (int)UtilityB.Val(match.Groups["chang"].Value);
							jianTu.LEN = new string[]
							{
								jianTu.Cang.ToString()
							};
							outS.Add(jianTu);
						}
					}
				}
			}
		}
	}
}
