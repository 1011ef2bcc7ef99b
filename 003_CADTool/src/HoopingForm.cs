/*
 * A tool window that works with a connected CAD drawing: it measures stirrup sizes, counts
 * stirrups from picked lengths and spacings, labels line and polyline lengths, draws elevation
 * guide lines and collects stirrup and tie rows into the shared Common.arrL table. Each button
 * handler first calls Apption.Connect1 and then prompts the user to pick points or text in the
 * drawing. The fields jm and pj hold the last picked size and rebar text across clicks, so an
 * empty pick reuses them. PickEachSpanSize fills p_list and PickPoint_Text fills bg_list and the
 * elevation range, and DrawLine reads both, so the three must run in that order. The values in the
 * controls are loaded from KTBXC.txt on Load and saved back to it on close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ToCAD;

namespace CADTool
{
	public class HoopingForm : Form
	{
		/// <summary>
		/// The point lists are created before InitializeComponent, so they exist before any handler
		/// that the designer code wires up can run.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public HoopingForm()
		{
			this.p_list = new List<double[]>();
			this.bg_list = new List<double[]>();
			this.components = null;
			this.InitializeComponent();
		}

		/// <summary>
		/// Fixes the window size, puts it on top and restores the saved control values before the
		/// user can click anything.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HoopingForm_Load(object sender, EventArgs e)
		{
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Text = "钢板规格下料参数计算";
			if (File.Exists(Application.StartupPath + "\\DaoLiuSheBei.ico"))
			{
				base.Icon = new Icon(Application.StartupPath + "\\DaoLiuSheBei.ico");
			}
			// The x position is the monitor width minus the form width, which aligns the form's
			// right edge with the screen edge. For example, a 241-wide form on a 1920-wide monitor
			// goes to x = 1679.
			this.Location = new Point(SystemInformation.PrimaryMonitorSize.Width - base.Width, 30);
			base.TopMost = true;
			Common.ReadSetup(this.Controls, Application.StartupPath + "\\KTBXC.txt");
			this.ControlSetEvent(this.Controls);
			Common.VoicePlayback();
		}

		/// <summary>
		/// Recurses into TabControl, GroupBox and TabPage children, so controls nested inside
		/// containers are reached at any depth.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ControlSetEvent(Control.ControlCollection Controls)
		{
			foreach (object obj in Controls)
			{
				Control control = (Control)obj;
				if (control is TabControl || control is GroupBox || control is TabPage)
				{
					this.ControlSetEvent(control.Controls);
				}
			}
		}

		/// <summary>
		/// Writes to the same file that Load reads, so values typed into the controls survive a
		/// restart.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HoopingForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			Common.SaveSetup(this.Controls, Application.StartupPath + "\\KTBXC.txt");
		}

		/// <summary>
		/// The main flow: check the shape, pick the section size, pick the rebar text, sum up to
		/// four picked lengths, get the end-zone lengths when needed, count the stirrups, draw the
		/// shape for the inner type, then place the label and an optional side-bar label.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void 量取尺寸_Click(object sender, EventArgs e)
		{
			if (this.comboBox_gjxz.Text == "外")
			{
				// The outer shape is rejected unless textBox_wmpd contains the marker character,
				// and this check runs before any CAD connection.
				if (!this.textBox_wmpd.Text.Contains("抬"))
				{
					MessageBox.Show("该箍筋类型缺少抬筋，不符合《16G101-1》规范，请先识别抬筋！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}
			}
			if (Apption.Connect1(true, true))
			{
				this.BackColor = Color.Lime;
				Common.VoicePlayback("请拾取尺寸 ,空白默认");
				string text = Common.拾取文字("★★开始 (Esc)键退出 (Del)重选 按空格键或者右键确认拾取：", 0);
				if (text != null)
				{
					if (text == "")
					{
						text = this.jm;
					}
					else
					{
						// Only the last space-separated token is kept, so a pick of "A B" stores
						// "B" in jm. An empty pick skips this step and reuses the previous jm.
						string[] array = text.Split(new char[] { ' ' });
						this.jm = array[array.Length - 1];
					}
					int[] array2 = Common.Width_Height(this.jm);
					if (array2[0] == 0 || array2[1] == 0)
					{
						this.jm = Common.PromptInputString("◆缺少中线尺寸，请手动输入表格尺寸：", "");
						array2 = Common.Width_Height(this.jm);
					}
					// This is the size reduced on both sides. For example, a width of 300 with 25
					// in GjlcbhcTextBox gives 250. int.Parse throws on text that is not an
					// integer, and nothing here catches it.
					int num = array2[0] - int.Parse(this.GjlcbhcTextBox.Text) * 2;
					int num2 = array2[1] - int.Parse(this.GjsxbhcTextBox.Text) * 2;
					text = "";
					// The loop repeats only while the pick is empty and no earlier pj exists. Once
					// pj is set, an empty pick keeps the old value.
					do
					{
						Common.VoicePlayback("请拾取文字");
						text = Common.拾取文字("★★开始 (Esc)键退出 (Del)重选 按空格键或者右键确认拾取：", 0);
						if (text != "")
						{
							this.pj = Common.ReplaceGJFH(text);
						}
					}
					while (text == "" && this.pj == "");
					GangJinS gangJinS = new GangJinS(this.pj);
					double num3 = 0.0;
					double num4 = 0.0;
					int num5 = 0;
					double[] array3 = Common.获取坐标("◆请拾取起点坐标：  ");
					// Each segment is measured from the end of the previous one. An exception from
					// picking ends the loop early and keeps the sum so far in num5.
					int i = 0;
					while (i < 4)
					{
						try
						{
							double[] array4 = Common.获取坐标(array3, "◆请拾取第" + (i + 1).ToString() + "段长度：");
							num3 = Math.Abs(array4[0] - array3[0]);
							num4 = Math.Abs(array4[1] - array3[1]);
							num5 += Common.Round(Math.Sqrt(num3 * num3 + num4 * num4), 1);
							array3 = array4;
						}
						catch
						{
							break;
						}
						i++;
					}
					int[] array5 = new int[2];
					// End-zone lengths are gathered only when the second spacing is wider than the
					// first. Otherwise array5 stays {0, 0}.
					if (gangJinS.jj2 > gangJinS.jj1)
					{
						if (this.comboBox_jmgd.Text == "自动")
						{
							string[] array6 = new string[] { "◆请拾取钢筋边距：  ", "◆请拾取钢筋边距：  " };
							for (int num6 = 0; num6 < 2; num6++)
							{
								array3 = Common.获取坐标(array6[num6]);
								double[] array7 = Common.获取坐标(array3, "");
								num3 = Math.Abs(array7[0] - array3[0]);
								num4 = Math.Abs(array7[1] - array3[1]);
								array5[num6] = Common.Round(Math.Sqrt(num3 * num3 + num4 * num4), 1);
								array3 = array7;
							}
						}
						else
						{
							// In fixed-ratio mode both zones get height × ratio. For example, 600
							// × 0.25 = 150 before Common.Round.
							array5[0] = Common.Round(array2[1] * float.Parse(this.comboBox_jmgd.Text), 5);
							array5[1] = array5[0];
						}
					}
					int num7 = 0;
					// This is the count with a single spacing: (num5 - 100) / jj1 + 1.3. For
					// example, num5 = 5000 and jj1 = 100 give 50.3 before rounding.
					int num8 = Common.Round((num5 - 100) / gangJinS.jj1 + 1.0 + 0.3, 1);
					// When the spacings do not increase, jj2 is set equal to jj1 and the uniform
					// count is used.
					if (gangJinS.jj1 >= gangJinS.jj2)
					{
						gangJinS.jj2 = gangJinS.jj1;
						num7 = num8;
					}
					else
					{
						num7 = this.GarvoriaGuJin(num5, array5[0], array5[1], gangJinS.jj1, gangJinS.jj2, 0.3f);
					}
					string text2 = "";
					// The end-zone lengths are added to the label only when the zoned count comes
					// out below the uniform count.
					if (num7 >= num8)
					{
						text2 = this.pj;
					}
					else
					{
						text2 = string.Concat(new string[]
						{
							this.pj,
							"   梁底边部：",
							array5[0].ToString(),
							",  梁上净-顶：",
							array5[1].ToString()
						});
					}
					string text3 = num.ToString() + " * " + num2.ToString();
					Common.创建图层("钢筋引注", 4);
					double[] array8 = Common.获取坐标("◆请拾取文字的插入点：");
					// The inner shape is drawn as a closed polyline running bottom-right,
					// bottom-left, top-left, top-right and back. The right edge rises by num ×
					// num9, where num9 is the textBox_wmpd number divided by 100. For example, num
					// = 250 and num9 = 0.1 raise it by 25.
					if (this.comboBox_gjxz.Text == "内")
					{
						float num9 = Common.TextToNum(this.textBox_wmpd.Text, 0) / 100f;
						double[] array9 = new double[]
						{
							array8[0] + num,
							array8[1],
							array8[0],
							array8[1],
							array8[0],
							array8[1] + num2 + int.Parse(this.GjlcbhcTextBox.Text) * num9,
							array8[0] + num,
							array8[1] + num2 + int.Parse(this.GjlcbhcTextBox.Text) * num9 + num * num9,
							array8[0] + num,
							array8[1]
						};
						Common.画多段线(array9, 15f, -1);
						text3 = string.Concat(new string[]
						{
							num.ToString(),
							" * ",
							Common.Round(num2 + int.Parse(this.GjlcbhcTextBox.Text) * 2 * num9, 5).ToString(),
							" / ",
							Common.Round(num2 + int.Parse(this.GjlcbhcTextBox.Text) * 2 * num9 + num * num9, 5).ToString()
						});
					}
					// The label starts 50 units to the right of the drawn width.
					array8[0] += num + 50;
					// The count in the label is the computed count plus the extra count from
					// textBox_fjguj.
					string text4 = (num7 + Common.TextToInt(this.textBox_fjguj.Text)).ToString() + " * " + text3 + " " + text2;
					Common.标注文字("", text4, array8, 200f, 0.0);
					// The side-bar label appears in auto mode when height minus textBox_wmbh is at
					// least 450, or whenever the manual count is positive.
					if ((this.comboBox_lgsl.Text == "自动" && array2[1] - int.Parse(this.textBox_wmbh.Text) >= 450) || Common.TextToNum(this.comboBox_lgsl.Text, 0) > 0f)
					{
						int num10 = 1;
						if (this.comboBox_lgsl.Text == "自动")
						{
							// The auto count is (h - wmbh - 50) / 200 - 0.7. For example, h = 600
							// and wmbh = 25 give 1.925 before Common.Round.
							num10 = Common.Round((array2[1] - int.Parse(this.textBox_wmbh.Text) - 50) / 200f - 0.7, 1);
						}
						else
						{
							num10 = (int)Common.TextToNum(this.comboBox_lgsl.Text, 0);
						}
						// This is integer division of the summed length by the bar count parsed
						// from textBox_lgpj. The label is placed 250 units below the main label.
						int num11 = num5 / Common.ParseBarCount(this.textBox_lgpj.Text);
						string text5 = (num11 * num10).ToString() + " * " + Common.Round(num + Common.ExtractSpacingValue(this.textBox_lgpj.Text) * 2f, 5).ToString() + "矩-N-" + this.textBox_lgpj.Text;
						array8[1] -= 250.0;
						Common.标注文字("", text5, array8, 200f, 0.0);
					}
					this.BackColor = SystemColors.Control;
				}
			}
		}

		/// <summary>
		/// Counts stirrups as two end zones plus a middle zone. Each end-zone length is first
		/// snapped to (count - 1) × jj. The middle zone is then counted over what remains after 100
		/// and both zone lengths are removed. A zone length of 0 adds no stirrups and removes
		/// nothing. For example, with jk = 5000, zones of 900, jj = 100 and fjmjj = 200, each end
		/// count is 9.8 before rounding. If that rounds to 10, each zone becomes 900 and the middle
		/// count is 14.8 before rounding.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GarvoriaGuJin(int jk, int zjmcd, int yjmcd, float jj, float fjmjj, float gssrsz)
		{
			int num = 0;
			if (jj >= fjmjj)
			{
				num = Common.Round((jk - 100) / jj + 1f + gssrsz, 1);
			}
			else
			{
				int num2 = 0;
				int num3 = 0;
				int num4 = 0;
				if (zjmcd > 0)
				{
					num2 = Common.Round((zjmcd - 50) / jj + 1f + gssrsz, 1);
					zjmcd = Common.Round((num2 - 1) * jj, 1);
				}
				if (yjmcd > 0)
				{
					num3 = Common.Round((yjmcd - 50) / jj + 1f + gssrsz, 1);
					yjmcd = Common.Round((num3 - 1) * jj, 1);
				}
				num4 = Common.Round((jk - 100 - zjmcd - yjmcd) / fjmjj - (1f - gssrsz), 1);
				num = num2 + num3 + num4;
			}
			return num;
		}

		/// <summary>
		/// Drawing runs only after the spans are picked. Any exception from picking elevations or
		/// drawing is swallowed, so whatever was drawn stays in the drawing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void 尺寸与标高_Click(object sender, EventArgs e)
		{
			if (this.PickEachSpanSize())
			{
				try
				{
					this.PickPoint_Text();
					this.DrawLine();
				}
				catch
				{
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void 标注钢筋尺寸_Click(object sender, EventArgs e)
		{
			if (Apption.Connect1(true, true))
			{
				this.DimensionLineSize(200f);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void 拾取主筋数据_Click(object sender, EventArgs e)
		{
			if (Apption.Connect1(true, true))
			{
				this.BackColor = Color.Lime;
				Common.PickShape_Info();
				this.BackColor = SystemColors.Control;
			}
		}

		/// <summary>
		/// Allows up to 99 selection rounds, and an empty selection ends them early. Each picked
		/// string goes to the 90° stirrup parser or the 135° tie parser according to its prefix.
		/// The table is written only when Common.arrL holds more than one row.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void 拾取箍筋数据_Click(object sender, EventArgs e)
		{
			if (Apption.Connect1(true, true))
			{
				for (int num = 1; num < 100; num++)
				{
					Common.VoicePlayback("请选取箍筋及料表区域");
					string[] array = Common.栏选文字(0);
					if (array.Length == 0)
					{
						break;
					}
					for (int i = 0; i < array.Length; i++)
					{
						if (array[i].Contains("割线\u3000直线-*\u300090\u3000N\u3000"))
						{
							this.GuJinJiSuan(array[i]);
						}
						else
						{
							if (array[i].Contains("割线\u3000直线-*\u3000135.00"))
							{
								this.LaGouJiSuan(array[i]);
							}
						}
					}
				}
				if (Common.arrL.Count > 1)
				{
					Common.写入料表2020();
				}
			}
		}

		/// <summary>
		/// Splits on commas. The first part must match the pattern, and the second part is the spec
		/// text. Each 7-slot row leaves slots 0 and 6 empty.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GuJinJiSuan(string bz)
		{
			string[] array = bz.Split(new char[] { ',' });
			string text = "^割线\u3000直线-\\*\u3000(?<组数>\\d+)\u3000N\u3000(?<直径>(.*))\u3000@(?<间距>(.*))割线\u3000直线-\\*\u3000180\u3000(?<内外箍水平段间距>(.*))。";
			if (Regex.IsMatch(array[0], text))
			{
				string[] array2 = new string[]
				{
					"",
					"",
					"",
					"",
					"",
					"",
					""
				};
				Match match = Regex.Match(array[0], text);
				string value = match.Groups["组数"].Value;
				string value2 = match.Groups["直径"].Value;
				string value3 = match.Groups["间距"].Value;
				string text2 = array[1];
				// A spacing range "a~b" becomes the hypotenuse of the diameter and the difference.
				// For example, "100~160" with a diameter of 8 gives sqrt(64 + 3600) ≈ 60.5 before
				// rounding.
				if (value3.Contains("~"))
				{
					string[] array3 = value3.Split(new char[] { '~' });
					int num = int.Parse(array3[0]);
					int num2 = int.Parse(array3[1]);
					int num3 = Math.Abs(num2 - num);
					int num4 = int.Parse(value2);
					int num5 = Common.Round(Math.Sqrt((double)(num4 * num4 + num3 * num3)), 5);
					array2[1] = "矩N";
					array2[2] = num.ToString() + "*" + num4.ToString() + "*" + num2.ToString() + "=" + num5.ToString();
				}
				else
				{
					array2[1] = "";
					array2[2] = value2 + "矩N @" + value3;
				}
				array2[3] = Common.ExtractSpecification(text2);
				array2[4] = value;
				array2[5] = text2;
				Common.arrL.Add(array2);
			}
		}

		/// <summary>
		/// Builds a tie row. Slot 2 holds the spacing, slot 3 the spec taken from the diameter
		/// text, slot 4 the height and slot 5 the diameter text. Strings that do not match add
		/// nothing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LaGouJiSuan(string bz)
		{
			string pattern = "^割线\u3000直线-\\*\u3000135.00°(\\s*)\u3000N\u3000(?<直径>(.*))\u3000@(?<间距>(.*))\u3000H\t=\u3000(?<腰的高度>\\d+)";
			if (Regex.IsMatch(bz, pattern))
			{
				string[] array = new string[]
				{
					"",
					"",
					"",
					"",
					"",
					"",
					""
				};
				Match match = Regex.Match(bz, pattern);
				string value = match.Groups["腰的高度"].Value;
				string value2 = match.Groups["间距"].Value;
				string value3 = match.Groups["直径"].Value;
				array[1] = "矩N";
				array[2] = value2;
				array[3] = Common.ExtractSpecification(value3);
				array[4] = value;
				array[5] = value3;
				Common.arrL.Add(array);
			}
		}

		/// <summary>
		/// After the start point, up to 39 more points are picked, each relative to the last one.
		/// Odd steps ask for a corner and even steps ask for a dimension-line point, and both are
		/// numbered (i + 1) / 2, so the numbers run 1, 1, 2, 2 and so on. A null point ends the
		/// picking. An exception returns false only when fewer than two points were stored. A
		/// failure on the first pick happens before p_list is cleared, so the earlier list is left
		/// as it was.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool PickEachSpanSize()
		{
			bool flag = !Apption.Connect1(true, true);
			bool result;
			if (flag)
			{
				result = false;
			}
			else
			{
				try
				{
					double[] array = Common.获取坐标("◆请拾取起点坐标：  ");
					this.p_list.Clear();
					this.p_list.Add(array);
					for (int i = 1; i < 40; i++)
					{
						double[] array2 = Common.获取坐标(array, (i % 2 > 0) ? ("◆请拾取尺寸折角坐标" + ((i + 1) / 2).ToString() + "：  ") : ("◆请拾取尺寸标注线性坐标" + ((i + 1) / 2).ToString() + "：  "));
						if (array2 == null)
						{
							break;
						}
						this.p_list.Add(array2);
						array = array2;
					}
				}
				catch
				{
					if (this.p_list.Count < 2)
					{
						return false;
					}
				}
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Each elevation point's z value is replaced by its elevation number. Text that reads as 0
		/// is asked for again by manual input until it is non-zero. Sorting the values gives bg_min
		/// and bg_max, and this needs at least one point.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void PickPoint_Text()
		{
			List<float> list = new List<float>();
			try
			{
				this.bg_list.Clear();
				for (int i = 0; i < 40; i++)
				{
					double[] array = Common.获取坐标("◆请拾取标高点坐标：  ");
					if (array == null)
					{
						break;
					}
					string text = Common.拾取文字("◆请拾取标高文字：", 0);
					while (Common.TextToNum(text, 0) == 0f)
					{
						text = Common.PromptInputString("◆标高不能为0或为空值，请手动输入标高文字：", "");
					}
					list.Add(Common.TextToNum(text, 0));
					array[2] = list[list.Count - 1];
					this.bg_list.Add(array);
				}
			}
			catch
			{
			}
			list.Sort();
			this.bg_min = list[0];
			this.bg_max = list[list.Count - 1];
		}

		/// <summary>
		/// Uses x or y as the measuring axis, whichever changes more between the first two span
		/// points. Guide lines are num tall. For example, elevations 3.2 and 4.5 give 1300 + 2000 =
		/// 3300. Each elevation line is 1500 plus (z - bg_min) × 1000 tall, and the tops are joined
		/// in the order they were picked.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DrawLine()
		{
			double[] array = Common.获取坐标("◆请拾取标高线左侧定位点：  ");
			Common.创建图层("标高Y-辅助线", 4);
			Common.创建图层("标高M-标高线", 3);
			float num = (this.bg_max - this.bg_min) * 1000f + 2000f;
			double[] array2 = new double[4];
			int i = 0;
			if (Math.Abs(this.p_list[1][0] - this.p_list[0][0]) < Math.Abs(this.p_list[1][1] - this.p_list[0][1]))
			{
				i = 1;
			}
			for (int j = 0; j < this.p_list.Count; j++)
			{
				array2[0] = array[0] + Math.Abs(this.p_list[j][i] - this.p_list[0][i]);
				array2[1] = array[1];
				array2[2] = array2[0];
				array2[3] = array2[1] + num;
				// Every even point after the start closes a span, and hsfx hatches the span that
				// runs from the previous point to this one.
				if (j > 0 && j % 2 == 0)
				{
					this.hsfx(j, i, num, array);
				}
				Common.画多段线("标高Y-辅助线", array2, 0.25f, 4);
			}
			double[] array3 = new double[4];
			for (int j = 0; j < this.bg_list.Count; j++)
			{
				array2[0] = array[0] + Math.Abs(this.bg_list[j][i] - this.p_list[0][i]);
				array2[1] = array[1];
				array2[2] = array2[0];
				array2[3] = array2[1] + 1500.0 + (this.bg_list[j][2] - (double)this.bg_min) * 1000.0;
				Common.画多段线("标高M-标高线", array2, 0.25f, 1);
				if (j == 0)
				{
					array3[0] = array2[2];
					array3[1] = array2[3];
				}
				else
				{
					array3[2] = array2[2];
					array3[3] = array2[3];
					Common.画多段线("标高Y-辅助线", array3, 0.25f, 4);
					array3[0] = array2[2];
					array3[1] = array2[3];
				}
			}
		}

		/// <summary>
		/// Draws four vertical lines at the fixed fractions of span i along axis xy. They run from
		/// 1000 above the base point to 400 below the guide-line height. The outer pair goes on one
		/// layer and the inner pair on the other.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void hsfx(int i, int xy, float xtcd, double[] p0)
		{
			double[] array = new double[4];
			double[] array2 = new double[]
			{
				0.25,
				0.333,
				0.667,
				0.75
			};
			double num = Math.Abs(this.p_list[i][xy] - this.p_list[i - 1][xy]);
			for (int num2 = 0; num2 < 4; num2++)
			{
				array[0] = p0[0] + Math.Abs(this.p_list[i - 1][xy] - this.p_list[0][xy]) + num * array2[num2];
				array[1] = p0[1] + 1000.0;
				array[2] = array[0];
				array[3] = p0[1] + xtcd - 400.0;
				if (num2 == 0 || num2 == 3)
				{
					Common.画多段线("红色HatchLine2x1", array, 0.25f, 3);
				}
				else
				{
					Common.画多段线("洋红HatchLine2x1", array, 0.25f, 2);
				}
			}
		}

		/// <summary>
		/// Each selected line gets its rounded length at its midpoint, and each polyline is labeled
		/// per segment. An error on one entity shows a message, and the loop then moves on to the
		/// next entity.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DimensionLineSize(float bzzg)
		{
			Common.VoicePlayback("请框选要标注的对象");
			SelectionSet selectionSet = Common.mySelectionSets("LINE,LWPOLYLINE", "");
			int i = 0;
			while (i < selectionSet.Count)
			{
				try
				{
					if (selectionSet[i].ObjectName == "AcDbLine")
					{
						this.c_Line = selectionSet[i];
						double[] array = new double[3];
						array[0] = (this.c_Line.StartPoint[0] + this.c_Line.EndPoint[0]) / 2.0;
						array[1] = (this.c_Line.StartPoint[1] + this.c_Line.EndPoint[1]) / 2.0;
						this.c_Text = Document.AddText(Common.Round(this.c_Line.Length, 5).ToString(), array, (double)bzzg);
					}
					else
					{
						if (selectionSet[i].ObjectName == "AcDbPolyline")
						{
							this.c_PLine = selectionSet[i];
							this.DimensionLineSize1(this.c_PLine, bzzg);
						}
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				i++;
			}
		}

		/// <summary>
		/// Coordinates are flat x, y pairs. A closed polyline gets its first vertex appended, so
		/// the closing segment is labeled too. Each label is moved away from the segment midpoint
		/// and rotated to the segment's angle. For example, bzzg = 200 with the text "1500" gives
		/// offsets of 50 and 240.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DimensionLineSize1(Entity c_PLine, float bzzg)
		{
			double[] array = new double[3];
			bool closed = c_PLine.Closed;
			double[] array2;
			if (closed)
			{
				double[] coordinates = c_PLine.Coordinates;
				array2 = new double[coordinates.Length + 2];
				Array.Copy(coordinates, array2, coordinates.Length);
				array2[coordinates.Length] = coordinates[0];
				array2[coordinates.Length + 1] = coordinates[1];
			}
			else
			{
				array2 = c_PLine.Coordinates;
			}
			double num7 = 0.0;
			double num8 = 0.0;
			for (int num9 = 0; num9 < array2.Length - 3; num9 += 2)
			{
				num7 = Math.Abs(array2[num9 + 2] - array2[num9]);
				num8 = Math.Abs(array2[num9 + 3] - array2[num9 + 1]);
				double num13 = Math.Sqrt(num7 * num7 + num8 * num8);
				string text = Common.Round(num13, 5).ToString();
				double[] array5 = new double[]
				{
					array2[num9],
					array2[num9 + 1],
					0.0
				};
				double[] pPoint = new double[]
				{
					array2[num9 + 2],
					array2[num9 + 3],
					0.0
				};
				double num15 = Utility.AngleFromXAxis(array5, pPoint);
				int length = text.Length;
				array[0] = (array5[0] + pPoint[0]) / 2.0;
				array[1] = (array5[1] + pPoint[1]) / 2.0;
				array = Common.CalTranslatedPoint(array, num15, bzzg * 0.25, length * bzzg * 0.3);
				this.c_Text = Document.AddText(text, array, (double)bzzg);
				this.c_Text.Rotate(array, num15);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && this.components != null)
				{
					this.components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Builds the layout: four action buttons on the form and a group box holding the stirrup
		/// parameters. It also wires the button handlers and the Load and FormClosing handlers.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			this.尺寸与标高 = new Button();
			this.标注钢筋尺寸 = new Button();
			this.拾取主筋数据 = new Button();
			this.拾取箍筋数据 = new Button();
			this.label9 = new Label();
			this.textBox_lgpj = new TextBox();
			this.label8 = new Label();
			this.textBox_wmbh = new TextBox();
			this.label7 = new Label();
			this.GjlcbhcTextBox = new TextBox();
			this.GjsxbhcTextBox = new TextBox();
			this.label6 = new Label();
			this.Label5 = new Label();
			this.comboBox_lgsl = new ComboBox();
			this.textBox_wmpd = new TextBox();
			this.Label4 = new Label();
			this.textBox_fjguj = new TextBox();
			this.label10 = new Label();
			this.comboBox_jmgd = new ComboBox();
			this.label11 = new Label();
			this.comboBox_gjxz = new ComboBox();
			this.量取尺寸 = new Button();
			this.label12 = new Label();
			this.groupBox2 = new GroupBox();
			this.groupBox2.SuspendLayout();
			base.SuspendLayout();
			this.尺寸与标高.BackColor = Color.WhiteSmoke;
			this.尺寸与标高.Location = new Point(55, 9);
			this.尺寸与标高.Name = "尺寸与标高";
			this.尺寸与标高.Size = new Size(124, 28);
			this.尺寸与标高.TabIndex = 0;
			this.尺寸与标高.Text = "量取横向及箍筋标高";
			this.尺寸与标高.UseVisualStyleBackColor = false;
			this.尺寸与标高.Click += this.尺寸与标高_Click;
			this.标注钢筋尺寸.BackColor = Color.WhiteSmoke;
			this.标注钢筋尺寸.Location = new Point(55, 40);
			this.标注钢筋尺寸.Name = "标注钢筋尺寸";
			this.标注钢筋尺寸.Size = new Size(124, 28);
			this.标注钢筋尺寸.TabIndex = 3;
			this.标注钢筋尺寸.Text = "标注料图尺寸数字";
			this.标注钢筋尺寸.UseVisualStyleBackColor = false;
			this.标注钢筋尺寸.Click += this.标注钢筋尺寸_Click;
			this.拾取主筋数据.BackColor = Color.WhiteSmoke;
			this.拾取主筋数据.Location = new Point(55, 71);
			this.拾取主筋数据.Name = "拾取主筋数据";
			this.拾取主筋数据.Size = new Size(124, 28);
			this.拾取主筋数据.TabIndex = 4;
			this.拾取主筋数据.Text = "拾取主筋数据";
			this.拾取主筋数据.UseVisualStyleBackColor = false;
			this.拾取主筋数据.Click += this.拾取主筋数据_Click;
			this.拾取箍筋数据.BackColor = Color.WhiteSmoke;
			this.拾取箍筋数据.Location = new Point(55, 102);
			this.拾取箍筋数据.Name = "拾取箍筋数据";
			this.拾取箍筋数据.Size = new Size(124, 28);
			this.拾取箍筋数据.TabIndex = 5;
			this.拾取箍筋数据.Text = "拾取箍筋数据";
			this.拾取箍筋数据.UseVisualStyleBackColor = false;
			this.拾取箍筋数据.Click += this.拾取箍筋数据_Click;
			this.label9.AutoSize = true;
			this.label9.Location = new Point(22, 104);
			this.label9.Name = "label9";
			this.label9.Size = new Size(53, 12);
			this.label9.TabIndex = 50;
			this.label9.Text = "梁配筋：";
			this.textBox_lgpj.Font = new Font("幼圆", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.textBox_lgpj.ForeColor = Color.Blue;
			this.textBox_lgpj.Location = new Point(81, 99);
			this.textBox_lgpj.Name = "textBox_lgpj";
			this.textBox_lgpj.Size = new Size(75, 23);
			this.textBox_lgpj.TabIndex = 49;
			this.textBox_lgpj.Text = "9-25";
			this.textBox_lgpj.TextAlign = HorizontalAlignment.Center;
			this.label8.AutoSize = true;
			this.label8.Location = new Point(22, 131);
			this.label8.Name = "label8";
			this.label8.Size = new Size(41, 12);
			this.label8.TabIndex = 48;
			this.label8.Text = "抬边筋";
			this.textBox_wmbh.Font = new Font("幼圆", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.textBox_wmbh.ForeColor = Color.Blue;
			this.textBox_wmbh.Location = new Point(81, 126);
			this.textBox_wmbh.Name = "textBox_wmbh";
			this.textBox_wmbh.Size = new Size(75, 23);
			this.textBox_wmbh.TabIndex = 47;
			this.textBox_wmbh.Text = "25(32)";
			this.textBox_wmbh.TextAlign = HorizontalAlignment.Center;
			this.label7.AutoSize = true;
			this.label7.Location = new Point(22, 233);
			this.label7.Name = "label7";
			this.label7.Size = new Size(53, 24);
			this.label7.TabIndex = 46;
			this.label7.Text = "腰筋\r\n遍长差值";
			this.label7.TextAlign = ContentAlignment.MiddleCenter;
			this.GjlcbhcTextBox.Font = new Font("幼圆", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.GjlcbhcTextBox.ForeColor = Color.Blue;
			this.GjlcbhcTextBox.Location = new Point(81, 234);
			this.GjlcbhcTextBox.Name = "textBox_gjlcbhc";
			this.GjlcbhcTextBox.Size = new Size(75, 23);
			this.GjlcbhcTextBox.TabIndex = 45;
			this.GjlcbhcTextBox.Text = "0";
			this.GjlcbhcTextBox.TextAlign = HorizontalAlignment.Center;
			this.GjsxbhcTextBox.Font = new Font("幼圆", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.GjsxbhcTextBox.ForeColor = Color.Blue;
			this.GjsxbhcTextBox.Location = new Point(81, 207);
			this.GjsxbhcTextBox.Name = "textBox_gjsxbhc";
			this.GjsxbhcTextBox.Size = new Size(75, 23);
			this.GjsxbhcTextBox.TabIndex = 44;
			this.GjsxbhcTextBox.Text = "0";
			this.GjsxbhcTextBox.TextAlign = HorizontalAlignment.Center;
			this.label6.AutoSize = true;
			this.label6.Location = new Point(22, 207);
			this.label6.Name = "label6";
			this.label6.Size = new Size(53, 24);
			this.label6.TabIndex = 43;
			this.label6.Text = "箍筋\r\n遍长差值";
			this.label6.TextAlign = ContentAlignment.MiddleCenter;
			this.Label5.AutoSize = true;
			this.Label5.Location = new Point(22, 78);
			this.Label5.Name = "Label5";
			this.Label5.Size = new Size(53, 12);
			this.Label5.TabIndex = 42;
			this.Label5.Text = "侧筋梁：";
			this.comboBox_lgsl.Font = new Font("幼圆", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.comboBox_lgsl.ForeColor = Color.Blue;
			this.comboBox_lgsl.FormattingEnabled = true;
			this.comboBox_lgsl.Items.AddRange(new object[]
			{
				"1",
				"2",
				"3",
				"4",
				"自动"
			});
			this.comboBox_lgsl.Location = new Point(81, 73);
			this.comboBox_lgsl.Name = "comboBox_lgsl";
			this.comboBox_lgsl.Size = new Size(75, 22);
			this.comboBox_lgsl.TabIndex = 41;
			this.comboBox_lgsl.Text = "自动";
			this.textBox_wmpd.Font = new Font("幼圆", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.textBox_wmpd.ForeColor = Color.Blue;
			this.textBox_wmpd.Location = new Point(81, 180);
			this.textBox_wmpd.Name = "textBox_wmpd";
			this.textBox_wmpd.Size = new Size(75, 23);
			this.textBox_wmpd.TabIndex = 40;
			this.textBox_wmpd.Text = "56(40)";
			this.textBox_wmpd.TextAlign = HorizontalAlignment.Center;
			this.Label4.AutoSize = true;
			this.Label4.Location = new Point(22, 185);
			this.Label4.Name = "Label4";
			this.Label4.Size = new Size(53, 12);
			this.Label4.TabIndex = 39;
			this.Label4.Text = "侧梁箍筋";
			this.textBox_fjguj.Font = new Font("幼圆", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.textBox_fjguj.ForeColor = Color.Blue;
			this.textBox_fjguj.Location = new Point(81, 153);
			this.textBox_fjguj.Name = "textBox_fjguj";
			this.textBox_fjguj.Size = new Size(75, 23);
			this.textBox_fjguj.TabIndex = 38;
			this.textBox_fjguj.Text = "0";
			this.textBox_fjguj.TextAlign = HorizontalAlignment.Center;
			this.label10.AutoSize = true;
			this.label10.Location = new Point(22, 158);
			this.label10.Name = "label10";
			this.label10.Size = new Size(53, 12);
			this.label10.TabIndex = 37;
			this.label10.Text = "附加箍筋：";
			this.comboBox_jmgd.Font = new Font("幼圆", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.comboBox_jmgd.ForeColor = Color.Blue;
			this.comboBox_jmgd.FormattingEnabled = true;
			this.comboBox_jmgd.Items.AddRange(new object[]
			{
				"自动",
				"0.2",
				"0.25"
			});
			this.comboBox_jmgd.Location = new Point(81, 47);
			this.comboBox_jmgd.Name = "comboBox_jmgd";
			this.comboBox_jmgd.Size = new Size(75, 22);
			this.comboBox_jmgd.TabIndex = 36;
			this.comboBox_jmgd.Text = "自动";
			this.label11.AutoSize = true;
			this.label11.Location = new Point(22, 52);
			this.label11.Name = "label11";
			this.label11.Size = new Size(53, 12);
			this.label11.TabIndex = 35;
			this.label11.Text = "尺寸底边：";
			this.comboBox_gjxz.Font = new Font("幼圆", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.comboBox_gjxz.ForeColor = Color.Blue;
			this.comboBox_gjxz.FormattingEnabled = true;
			this.comboBox_gjxz.Items.AddRange(new object[]
			{
				"内",
				"外"
			});
			this.comboBox_gjxz.Location = new Point(81, 21);
			this.comboBox_gjxz.Name = "comboBox_gjxz";
			this.comboBox_gjxz.Size = new Size(75, 22);
			this.comboBox_gjxz.TabIndex = 34;
			this.comboBox_gjxz.Text = "内";
			this.量取尺寸.BackColor = SystemColors.ButtonFace;
			this.量取尺寸.ForeColor = Color.Blue;
			this.量取尺寸.Location = new Point(38, 265);
			this.量取尺寸.Name = "量取尺寸";
			this.量取尺寸.Size = new Size(110, 28);
			this.量取尺寸.TabIndex = 33;
			this.量取尺寸.Text = "量取尺寸";
			this.量取尺寸.UseVisualStyleBackColor = false;
			this.量取尺寸.Click += this.量取尺寸_Click;
			this.label12.AutoSize = true;
			this.label12.Location = new Point(22, 26);
			this.label12.Name = "label12";
			this.label12.Size = new Size(53, 12);
			this.label12.TabIndex = 32;
			this.label12.Text = "箍筋形状：";
			this.groupBox2.Controls.Add(this.label9);
			this.groupBox2.Controls.Add(this.label12);
			this.groupBox2.Controls.Add(this.textBox_lgpj);
			this.groupBox2.Controls.Add(this.量取尺寸);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.comboBox_gjxz);
			this.groupBox2.Controls.Add(this.textBox_wmbh);
			this.groupBox2.Controls.Add(this.label11);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.comboBox_jmgd);
			this.groupBox2.Controls.Add(this.GjlcbhcTextBox);
			this.groupBox2.Controls.Add(this.label10);
			this.groupBox2.Controls.Add(this.GjsxbhcTextBox);
			this.groupBox2.Controls.Add(this.textBox_fjguj);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.Label4);
			this.groupBox2.Controls.Add(this.Label5);
			this.groupBox2.Controls.Add(this.textBox_wmpd);
			this.groupBox2.Controls.Add(this.comboBox_lgsl);
			this.groupBox2.Location = new Point(21, 138);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new Size(179, 309);
			this.groupBox2.TabIndex = 16;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "箍筋料单参数提取";
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(225, 461);
			base.Controls.Add(this.尺寸与标高);
			base.Controls.Add(this.标注钢筋尺寸);
			base.Controls.Add(this.groupBox2);
			base.Controls.Add(this.拾取主筋数据);
			base.Controls.Add(this.拾取箍筋数据);
			base.Name = "钢板下料";
			this.Text = "钢板下料";
			base.FormClosing += new FormClosingEventHandler(this.HoopingForm_FormClosing);
			base.Load += new EventHandler(this.HoopingForm_Load);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			base.ResumeLayout(false);
		}

		private Entity c_Text;

		private Entity c_PLine;

		private Entity c_Line;

		private Entity c_Arc;

		/// <summary>
		/// The last picked section size. An empty size pick reuses it.
		/// </summary>
		private string jm;

		/// <summary>
		/// The last picked rebar text. It keeps the stirrup text loop from requiring a new pick.
		/// </summary>
		private string pj;

		/// <summary>
		/// Span points from PickEachSpanSize, with index 0 as the start point that DrawLine
		/// measures from.
		/// </summary>
		private List<double[]> p_list;

		/// <summary>
		/// Elevation points from PickPoint_Text, with index 2 holding the elevation value.
		/// </summary>
		private List<double[]> bg_list;

		/// <summary>
		/// The lowest picked elevation. DrawLine measures elevation-line heights from it.
		/// </summary>
		private float bg_min;

		private float bg_max;

		private IContainer components;

		private Button 尺寸与标高;

		private Button 标注钢筋尺寸;

		private Button 拾取主筋数据;

		private Button 拾取箍筋数据;

		internal Label label9;

		internal TextBox textBox_lgpj;

		internal Label label8;

		internal TextBox textBox_wmbh;

		internal Label label7;

		internal TextBox GjlcbhcTextBox;

		internal TextBox GjsxbhcTextBox;

		internal Label label6;

		internal Label Label5;

		internal ComboBox comboBox_lgsl;

		internal TextBox textBox_wmpd;

		internal Label Label4;

		internal TextBox textBox_fjguj;

		internal Label label10;

		internal ComboBox comboBox_jmgd;

		internal Label label11;

		internal ComboBox comboBox_gjxz;

		internal Button 量取尺寸;

		internal Label label12;

		private GroupBox groupBox2;
	}
}
