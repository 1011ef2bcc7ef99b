/*
 * Runs a modeless Windows Forms dialog inside AutoCAD that reads rectangular regions bounded by
 * tagged lines and writes stacked label texts into model space. Each of the three buttons finds
 * the region a different way: by picked points (PlaceByPoints), by picked boxes (PlaceByWindow) or
 * by selected lines (PlaceBySelection). Each way fills two lists of Spans, Xout along one axis and
 * Yout across it, and picks a layout code: 1 for two spans each way, 2 or 3 for two spans one way
 * and one the other. CollectLabels then turns the spans, the spec from GetSpec/GetSpec2 and the
 * stored expressions into LabelItems. AddLabels writes them as DBText in one transaction and
 * erases any old labels it was given. Every input is a static property backed by application
 * settings and saved on change, and the parsed rule lists are cached statically until their rule
 * text is edited.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using OpenMode = Autodesk.AutoCAD.DatabaseServices.OpenMode;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Measurements;
namespace Plus
{
	public class FenBuJinForm : Form
	{
		/// <summary>
		/// The single dialog instance shared by ShowForm and AddLabels. AddLabels uses it to
		/// refresh the name boxes after the names have been advanced.
		/// </summary>
		private static FenBuJinForm form = null;
		/// <summary>
		/// Rule lists parsed lazily from SpecH, SpecD and SpecH2 by GetSpec/GetSpec2. Setting a
		/// list to null forces a reparse on the next lookup.
		/// </summary>
		private static List<PatternRule> specHRules = null;
		private static List<PatternRule> specDRules = null;
		private static List<PatternRule> specH2Rules = null;
		/// <summary>
		/// Builds a new form only when there is none yet or the previous one was disposed by
		/// closing, so state kept in settings survives a close and reopen.
		/// </summary>
		public static void ShowForm()
		{
			if (form == null || form.IsDisposed)
			{
				form = new FenBuJinForm();
			}
			Autodesk.AutoCAD.ApplicationServices.Application.ShowModelessDialog(form);
		}
		public FenBuJinForm()
		{
			InitializeComponent();
			// Item 0 of each spec combo is replaced with the stored spec text, so index 0 stands
			// for "use one fixed spec" and indexes 1 and 2 stand for rule tables.
			comboBox1.Items[0] = Spec1.ToString();
			comboBox2.Items[0] = Spec2.ToString();
			// The selection is restored before the change handlers are attached below, so loading
			// a stored rule pattern doesn't pop up the rule editor while the form is being built.
			comboBox1.SelectedIndex = Pattern;
			comboBox2.SelectedIndex = Pattern2;
			comboBox1.SelectedIndexChanged += comboBox1_SelectedIndexChanged;
			comboBox1.Validating += comboBox1_Validating;
			comboBox2.SelectedIndexChanged += comboBox2_SelectedIndexChanged;
			comboBox2.Validating += comboBox2_Validating;
			textBox5.Text = Lae1;
			textBox4.Text = Lae2;
			textBox3.Text = MinSpan.ToString();
			textBox6.Text = StartD.ToString();
			textBox11.Text = Num.ToString();
			textBox1.Text = Name1;
			textBox7.Text = Name2;
			comboBox3.Text = Len.ToString();
			textBox2.Text = TextH.ToString();
			// Validating handlers are attached only after the boxes are filled, and each one
			// writes its cleaned value back to settings when focus leaves the box.
			textBox5.Validating += eventValidating_Expression;
			textBox4.Validating += eventValidating_Expression;
			textBox3.Validating += eventValidating_NonNegative;
			textBox6.Validating += eventValidating_Max200;
			textBox11.Validating += eventValidating_0to1;
			textBox2.Validating += eventValidating_50to600;
			textBox1.Validating += eventValidating_Name;
			textBox7.Validating += eventValidating_Name;
			comboBox3.Validating += eventValidating_SpanLen;
		}
		/// <summary>
		/// This setter and those of Spec1, Spec2, SpecH, SpecD and Pattern2 save the settings on
		/// every assignment. The later properties skip the save when the value is unchanged.
		/// </summary>
		private static int Pattern
		{
			get { return Plus.Properties.Settings.Default.FenBuJinForm_Pattern; }
			set
			{
				Plus.Properties.Settings.Default.FenBuJinForm_Pattern = value;
				Plus.Properties.Settings.Default.Save();
			}
		}
		private static ParsedMeasure Spec1
		{
			// The spec is kept in settings as text and converted to ParsedMeasure through its
			// explicit string conversion on every read.
			get { return (ParsedMeasure)Plus.Properties.Settings.Default.FenBuJinForm_Spec; }
			set
			{
				Plus.Properties.Settings.Default.FenBuJinForm_Spec = value.ToString();
				Plus.Properties.Settings.Default.Save();
			}
		}
		private static ParsedMeasure Spec2
		{
			get { return (ParsedMeasure)Plus.Properties.Settings.Default.FenBuJinForm_Spec2; }
			set
			{
				Plus.Properties.Settings.Default.FenBuJinForm_Spec2 = value.ToString();
				Plus.Properties.Settings.Default.Save();
			}
		}
		private static string SpecH
		{
			get { return Plus.Properties.Settings.Default.FenBuJinForm_SpecH; }
			set
			{
				Plus.Properties.Settings.Default.FenBuJinForm_SpecH = value;
				Plus.Properties.Settings.Default.Save();
			}
		}
		private static string SpecD
		{
			get { return Plus.Properties.Settings.Default.FenBuJinForm_SpecD; }
			set
			{
				Plus.Properties.Settings.Default.FenBuJinForm_SpecD = value;
				Plus.Properties.Settings.Default.Save();
			}
		}
		private static int Pattern2
		{
			get { return Plus.Properties.Settings.Default.FenBuJinForm_Pattern2; }
			set
			{
				Plus.Properties.Settings.Default.FenBuJinForm_Pattern2 = value;
				Plus.Properties.Settings.Default.Save();
			}
		}
		private static string SpecH2
		{
			get { return Plus.Properties.Settings.Default.FenBuJinForm_SpecH2; }
			set
			{
				if (Plus.Properties.Settings.Default.FenBuJinForm_SpecH2 == value)
					return;
				Plus.Properties.Settings.Default.FenBuJinForm_SpecH2 = value;
				Plus.Properties.Settings.Default.Save();
			}
		}
		private static string Lae1
		{
			get { return Plus.Properties.Settings.Default.FenBuJinForm_Lae1; }
			set
			{
				if (Plus.Properties.Settings.Default.FenBuJinForm_Lae1 == value)
					return;
				Plus.Properties.Settings.Default.FenBuJinForm_Lae1 = value;
				Plus.Properties.Settings.Default.Save();
			}
		}
		private static string Lae2
		{
			get { return Plus.Properties.Settings.Default.FenBuJinForm_Lae2; }
			set
			{
				if (Plus.Properties.Settings.Default.FenBuJinForm_Lae2 == value)
					return;
				Plus.Properties.Settings.Default.FenBuJinForm_Lae2 = value;
				Plus.Properties.Settings.Default.Save();
			}
		}
		private static int StartD
		{
			get { return Plus.Properties.Settings.Default.FenBuJinForm_StartD; }
			set
			{
				// The setting is a ushort, so the comparison uses the same cast as the store,
				// which keeps an unchanged value from triggering a save.
				if (Plus.Properties.Settings.Default.FenBuJinForm_StartD == (ushort)value)
					return;
				Plus.Properties.Settings.Default.FenBuJinForm_StartD = (ushort)value;
				Plus.Properties.Settings.Default.Save();
			}
		}
		private static int MinSpan
		{
			// Stored as uint and exposed as int. The NonNegative validator only ever assigns
			// values of zero or more.
			get { return (int)Plus.Properties.Settings.Default.FenBuJinForm_Span; }
			set
			{
				if ((int)Plus.Properties.Settings.Default.FenBuJinForm_Span == value)
					return;
				Plus.Properties.Settings.Default.FenBuJinForm_Span = (uint)value;
				Plus.Properties.Settings.Default.Save();
			}
		}
		private static float Num
		{
			get { return Plus.Properties.Settings.Default.FenBuJinForm_Num; }
			set
			{
				if (Plus.Properties.Settings.Default.FenBuJinForm_Num == value)
					return;
				Plus.Properties.Settings.Default.FenBuJinForm_Num = value;
				Plus.Properties.Settings.Default.Save();
			}
		}
		private static int Len
		{
			// Stored as uint. RoundToLen reads this value as the rounding step, and 0 turns the
			// rounding off.
			get { return (int)Plus.Properties.Settings.Default.FenBuJinForm_Len; }
			set
			{
				if ((int)Plus.Properties.Settings.Default.FenBuJinForm_Len == value)
					return;
				Plus.Properties.Settings.Default.FenBuJinForm_Len = (uint)value;
				Plus.Properties.Settings.Default.Save();
			}
		}
		private static string Name1
		{
			get { return Plus.Properties.Settings.Default.FenBuJinForm_Name; }
			set
			{
				if (Plus.Properties.Settings.Default.FenBuJinForm_Name == value)
					return;
				Plus.Properties.Settings.Default.FenBuJinForm_Name = value;
				Plus.Properties.Settings.Default.Save();
			}
		}
		private static string Name2
		{
			get { return Plus.Properties.Settings.Default.FenBuJinForm_Name2; }
			set
			{
				if (Plus.Properties.Settings.Default.FenBuJinForm_Name2 == value)
					return;
				Plus.Properties.Settings.Default.FenBuJinForm_Name2 = value;
				Plus.Properties.Settings.Default.Save();
			}
		}
		private static int TextH
		{
			get { return Plus.Properties.Settings.Default.FenBuJinForm_TextH; }
			set
			{
				if (Plus.Properties.Settings.Default.FenBuJinForm_TextH == value)
					return;
				Plus.Properties.Settings.Default.FenBuJinForm_TextH = value;
				Plus.Properties.Settings.Default.Save();
			}
		}
		private System.ComponentModel.IContainer components = null;
		private Button button1;
		private Button button2;
		private GroupBox groupBox1;
		private Label label8;
		private TextBox textBox6;
		private TextBox textBox5;
		private Label label1;
		private Label label7;
		private GroupBox groupBox3;
		private TextBox textBox3;
		private Label label12;
		private TextBox textBox4;
		private Label label2;
		private Label label11;
		private GroupBox groupBox2;
		private TextBox textBox1;
		private Label label6;
		private Label label10;
		private Label label3;
		private ComboBox comboBox1;
		private ComboBox comboBox2;
		private TextBox textBox11;
		private ComboBox comboBox3;
		private TextBox textBox2;
		private Label label4;
		private Button button3;
		private TextBox textBox7;
		private Label label13;
		/// <summary>
		/// Disposes the designer container when disposing managed resources, then lets Form release
		/// the window.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Designer-style layout: three group boxes holding the name, spec, expression and size
		/// inputs, and three buttons whose Click events start the three placement modes. Nothing
		/// here reads settings; the constructor loads them afterwards.
		/// </summary>
		private void InitializeComponent()
		{
			button1 = new Button();
			button2 = new Button();
			groupBox1 = new GroupBox();
			comboBox1 = new ComboBox();
			label8 = new Label();
			textBox6 = new TextBox();
			textBox5 = new TextBox();
			textBox1 = new TextBox();
			label1 = new Label();
			label6 = new Label();
			label7 = new Label();
			groupBox3 = new GroupBox();
			textBox7 = new TextBox();
			label13 = new Label();
			comboBox2 = new ComboBox();
			textBox3 = new TextBox();
			label12 = new Label();
			textBox4 = new TextBox();
			label2 = new Label();
			label11 = new Label();
			groupBox2 = new GroupBox();
			textBox2 = new TextBox();
			label4 = new Label();
			textBox11 = new TextBox();
			comboBox3 = new ComboBox();
			label10 = new Label();
			label3 = new Label();
			button3 = new Button();
			groupBox1.SuspendLayout();
			groupBox3.SuspendLayout();
			groupBox2.SuspendLayout();
			SuspendLayout();
			button1.Location = new Point(8, 368);
			button1.Name = "button1";
			button1.Size = new Size(47, 38);
			button1.TabIndex = 3;
			button1.Text = "横向";
			button1.UseVisualStyleBackColor = true;
			button1.Click += button1_Click;
			button2.Location = new Point(77, 368);
			button2.Name = "button2";
			button2.Size = new Size(47, 38);
			button2.TabIndex = 4;
			button2.Text = "纵向";
			button2.UseVisualStyleBackColor = true;
			button2.Click += button2_Click;
			groupBox1.Controls.Add(comboBox1);
			groupBox1.Controls.Add(label8);
			groupBox1.Controls.Add(textBox6);
			groupBox1.Controls.Add(textBox5);
			groupBox1.Controls.Add(textBox1);
			groupBox1.Controls.Add(label1);
			groupBox1.Controls.Add(label6);
			groupBox1.Controls.Add(label7);
			groupBox1.Location = new Point(8, 10);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new Size(183, 129);
			groupBox1.TabIndex = 5;
			groupBox1.TabStop = false;
			groupBox1.Text = "横向";
			comboBox1.FormattingEnabled = true;
			comboBox1.Items.AddRange(new object[]{
	"02-23SC-24D {0}厅 {1}",
	"02-28SC-24D {0}厅 {1}",
	"02-33SC-D {0}厅 {1}"});
			comboBox1.Location = new Point(65, 46);
			comboBox1.Name = "comboBox1";
			comboBox1.Size = new Size(108, 20);
			comboBox1.TabIndex = 9;
			label8.AutoSize = true;
			label8.Location = new Point(18, 101);
			label8.Name = "label8";
			label8.Size = new Size(41, 12);
			label8.TabIndex = 7;
			label8.Text = "名称二";
			textBox6.Font = new Font("宋体", 10f);
			textBox6.Location = new Point(65, 97);
			textBox6.Name = "textBox6";
			textBox6.Size = new Size(108, 23);
			textBox6.TabIndex = 8;
			textBox6.Text = "研发";
			textBox5.BorderStyle = BorderStyle.FixedSingle;
			textBox5.Font = new Font("宋体", 10f);
			textBox5.Location = new Point(65, 70);
			textBox5.Name = "textBox5";
			textBox5.Size = new Size(108, 23);
			textBox5.TabIndex = 3;
			textBox5.Text = "200,100,*,*";
			textBox1.Font = new Font("宋体", 10f);
			textBox1.Location = new Point(65, 19);
			textBox1.Name = "textBox1";
			textBox1.Size = new Size(108, 23);
			textBox1.TabIndex = 17;
			textBox1.Text = "FX-L-ZJ";
			label1.AutoSize = true;
			label1.Location = new Point(6, 76);
			label1.Name = "label1";
			label1.Size = new Size(53, 12);
			label1.TabIndex = 1;
			label1.Text = "小套配比";
			label6.AutoSize = true;
			label6.Location = new Point(30, 25);
			label6.Name = "label6";
			label6.Size = new Size(29, 12);
			label6.TabIndex = 16;
			label6.Text = "名称";
			label7.AutoSize = true;
			label7.Location = new Point(6, 50);
			label7.Name = "label7";
			label7.Size = new Size(53, 12);
			label7.TabIndex = 0;
			label7.Text = "文字样式";
			groupBox3.Controls.Add(textBox7);
			groupBox3.Controls.Add(label13);
			groupBox3.Controls.Add(comboBox2);
			groupBox3.Controls.Add(textBox3);
			groupBox3.Controls.Add(label12);
			groupBox3.Controls.Add(textBox4);
			groupBox3.Controls.Add(label2);
			groupBox3.Controls.Add(label11);
			groupBox3.Location = new Point(8, 146);
			groupBox3.Name = "groupBox3";
			groupBox3.Size = new Size(183, 134);
			groupBox3.TabIndex = 6;
			groupBox3.TabStop = false;
			groupBox3.Text = "竖向";
			textBox7.Font = new Font(global::Resources.StringTable.Get(4662), 10f);
			textBox7.Location = new Point(64, 20);
			textBox7.Name = global::Resources.StringTable.Get(4670);
			textBox7.Size = new Size(109, 23);
			textBox7.TabIndex = 19;
			textBox7.Text = global::Resources.StringTable.Get(4690);
			label13.AutoSize = true;
			label13.Location = new Point(29, 26);
			label13.Name = global::Resources.StringTable.Get(4700);
			label13.Size = new Size(29, 12);
			label13.TabIndex = 18;
			label13.Text = global::Resources.StringTable.Get(4716);
			comboBox2.FormattingEnabled = true;
			comboBox2.Items.AddRange(new object[]{
	"02-23SC-24D {0}厅 {1}",
	"02-28SC-24D {0}厅 {1}"});
			comboBox2.Location = new Point(64, 47);
			comboBox2.Name = "comboBox2";
			comboBox2.Size = new Size(109, 20);
			comboBox2.TabIndex = 11;
			textBox3.Font = new Font(global::Resources.StringTable.Get(4772), 10f);
			textBox3.Location = new Point(65, 100);
			textBox3.Name = global::Resources.StringTable.Get(4780);
			textBox3.Size = new Size(60, 23);
			textBox3.TabIndex = 10;
			textBox3.Text = global::Resources.StringTable.Get(4802);
			textBox3.TextAlign = HorizontalAlignment.Center;
			label12.AutoSize = true;
			label12.Location = new Point(6, 105);
			label12.Name = global::Resources.StringTable.Get(4816);
			label12.Size = new Size(167, 12);
			label12.TabIndex = 4;
			label12.Text = global::Resources.StringTable.Get(4834);
			textBox4.BorderStyle = BorderStyle.FixedSingle;
			textBox4.Font = new Font(global::Resources.StringTable.Get(4878), 10f);
			textBox4.Location = new Point(65, 71);
			textBox4.Name = global::Resources.StringTable.Get(4886);
			textBox4.Size = new Size(108, 23);
			textBox4.TabIndex = 3;
			textBox4.Text = global::Resources.StringTable.Get(4908);
			label2.AutoSize = true;
			label2.Location = new Point(6, 77);
			label2.Name = global::Resources.StringTable.Get(4918);
			label2.Size = new Size(53, 12);
			label2.TabIndex = 1;
			label2.Text = global::Resources.StringTable.Get(4936);
			label11.AutoSize = true;
			label11.Location = new Point(6, 51);
			label11.Name = global::Resources.StringTable.Get(4948);
			label11.Size = new Size(53, 12);
			label11.TabIndex = 0;
			label11.Text = global::Resources.StringTable.Get(4966);
			groupBox2.Controls.Add(textBox2);
			groupBox2.Controls.Add(label4);
			groupBox2.Controls.Add(textBox11);
			groupBox2.Controls.Add(comboBox3);
			groupBox2.Controls.Add(label10);
			groupBox2.Controls.Add(label3);
			groupBox2.Location = new Point(8, 286);
			groupBox2.Name = "groupBox2";
			groupBox2.Size = new Size(183, 77);
			groupBox2.TabIndex = 7;
			groupBox2.TabStop = false;
			groupBox2.Text = "柱宽文创";
			textBox2.Font = new Font("宋体", 10f);
			textBox2.Location = new Point(136, 20);
			textBox2.Name = "textBox2";
			textBox2.Size = new Size(37, 23);
			textBox2.TabIndex = 22;
			textBox2.Text = "500";
			textBox2.TextAlign = HorizontalAlignment.Center;
			label4.AutoSize = true;
			label4.Location = new Point(105, 25);
			label4.Name = "label4";
			label4.Size = new Size(29, 12);
			label4.TabIndex = 21;
			label4.Text = "宽度";
			textBox11.Font = new Font("宋体", 10f);
			textBox11.Location = new Point(62, 20);
			textBox11.Name = "textBox11";
			textBox11.Size = new Size(37, 23);
			textBox11.TabIndex = 20;
			textBox11.Text = "240";
			textBox11.TextAlign = HorizontalAlignment.Center;
			comboBox3.Font = new Font("宋体", 10f);
			comboBox3.FormattingEnabled = true;
			comboBox3.Items.AddRange(new object[]{
	"出图比例 1:500",
	"出图比例 1:200",
	"出图比例 1:100",
	"出图比例 1:50",
	"出图比例 1:0"});
			comboBox3.Location = new Point(62, 46);
			comboBox3.Name = "comboBox3";
			comboBox3.Size = new Size(111, 21);
			comboBox3.TabIndex = 19;
			label10.AutoSize = true;
			label10.Location = new Point(6, 54);
			label10.Name = "label10";
			label10.Size = new Size(53, 12);
			label10.TabIndex = 14;
			label10.Text = "出图大小";
			label3.AutoSize = true;
			label3.Location = new Point(6, 25);
			label3.Name = "label3";
			label3.Size = new Size(53, 12);
			label3.TabIndex = 12;
			label3.Text = "文创比例";
			button3.Location = new Point(144, 368);
			button3.Name = "button3";
			button3.Size = new Size(47, 38);
			button3.TabIndex = 8;
			button3.Text = "布置";
			button3.UseVisualStyleBackColor = true;
			button3.Click += button3_Click;
			AutoScaleDimensions = new SizeF(6f, 12f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(201, 414);
			Controls.Add(button3);
			Controls.Add(groupBox2);
			Controls.Add(groupBox3);
			Controls.Add(groupBox1);
			Controls.Add(button2);
			Controls.Add(button1);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FenBuJinForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			Text = "分覆盖";
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			groupBox3.ResumeLayout(false);
			groupBox3.PerformLayout();
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			ResumeLayout(false);
		}
		/// <summary>
		/// One line of a rule table, in the form "key&lt;TAB&gt;spec". Matches gives back Spec when
		/// an integer falls in the condition the key describes.
		/// </summary>
		private struct PatternRule
		{
			public int Mode;
			public int Low;
			public int High;
			public ParsedMeasure Spec;
			/// <summary>
			/// Mode stays -1 unless the key parses, and Matches returns null for -1. A blank or
			/// malformed rule line therefore never matches and GetSpec simply moves on to the next
			/// one.
			/// </summary>
			public PatternRule(string v)
			{
				Mode = -1;
				High = Low = 0;
				Spec = default(ParsedMeasure);
				// The line needs exactly one tab. Any other count leaves the rule inert.
				string[] parts = v.Split('\t');
				if (parts.Length == 2)
				{
					string rslt = parts[1];
					// The spec half is parsed first; if it doesn't parse the key is never
					// examined.
					ParsedMeasure? spec = ParsedMeasure.TryParse(ref rslt, false);
					if (spec == null)
						return;
					Spec = spec.Value;
					rslt = parts[0];
					// The key is a leading number d, optionally followed by ">d2", an "a-b" range
					// (d3-d4) joined by '&' or ',', and one trailing comparison such as ">=n",
					// "<=n", ">n", "<n", "=n" or "*".
					string pattern = "^(?<gt>><)?(?<d>\\d+)(>(?<d2>\\d+))?(?<and1>[&,])?((?<d3>\\d+)-(?<d4>\\d+))?(?<and2>[&,])?((>=(?<d5>\\d+))|(<=(?<d6>\\d+))|(>(?<d7>\\d+))|(<(?<d8>\\d+))|(=(?<d9>\\d+))|(\\*))?$";
					if (Regex.IsMatch(rslt, pattern))
					{
						Match m = Regex.Match(rslt, pattern);
						if (m.Groups["gt"].Value != "")
						{
							switch (m.Groups["gt"].Value)
							{
								case ">":
									Mode = 1;
									break;
								case ">>":
									Mode = 2;
									break;
								case "<":
									Mode = 3;
									break;
								case "<<":
									Mode = 4;
									break;
								case "><":
									Mode = 5;
									break;
							}
							// With the "><" prefix the bound is taken from the d2 group, or from the
							// d group when d2 is empty. The regex
							// only admits "><" as a prefix, so the ">", ">>", "<" and "<<" cases
							// can't be reached from parsed text.
							Low = int.Parse(m.Groups["d2"].Value != "" ? m.Groups["d2"].Value : m.Groups["d"].Value);
						}
						else if (m.Groups["d2"].Value != "" && m.Groups["d4"].Value != "")
						{
							// This branch needs both d2 and d4. A key such as "5>7" with no "a-b"
							// part leaves d4 empty, so it is not handled here and sets no Mode.
							int a = int.Parse(m.Groups["d2"].Value);
							int b = int.Parse(m.Groups["d4"].Value);
							// Range mode takes Low from d2 and High from d4, both inclusive. For
							// "1>5&10-18", d2 is 5 and d4 is 18, so Matches accepts 5 through 18:
							// 12 matches, 4 does not.
							Mode = 0;
							Low = a;
							High = b;
						}
						else if (m.Groups["d7"].Value != "")
						{
							// Reached for keys like "20,>30": the separator stops ">30" from being
							// taken as d2, so d7 is 30 and Matches accepts values strictly above
							// 30.
							Mode = 2;
							Low = int.Parse(m.Groups["d7"].Value);
						}
					}
				}
			}
			/// <summary>
			/// Each mode checks x against Low (and High for mode 0). Mode 0 is an inclusive range,
			/// modes 2 and 3 are strict, 4 and 5 include Low, and -1 or any other mode gives null.
			/// </summary>
			public ParsedMeasure? Matches(int x)
			{
				bool vfl = false;
				switch (Mode)
				{
					case 0:
						vfl = Low <= x && x <= High;
						break;
					case 1:
						vfl = x == Low;
						break;
					case 2:
						vfl = x > Low;
						break;
					case 3:
						vfl = x < Low;
						break;
					case 4:
						vfl = x >= Low;
						break;
					case 5:
						vfl = x <= Low;
						break;
				}
				if (vfl)
				{
					return Spec;
				}
				return null;
			}
		}
		/// <summary>
		/// An interval along one axis. Tag carries the highest level of all lines merged into it,
		/// and GetSpec/CollectLabels use it as the level for that side.
		/// </summary>
		private struct Span
		{
			public double Start;
			public double End;
			public int Tag;
			public Span(double start, double end, int tag)
			{
				Start = start;
				End = end;
				Tag = tag;
			}
		}
		/// <summary>
		/// One output label. Kind 0 uses the first name and layer, Kind 1 the second. Index is the
		/// rounded length, and Offset is the count summed over every merge in LabelCollector.
		/// </summary>
		private struct LabelItem
		{
			public TaggedWeight Spec;
			public int Index;
			public int Offset;
			public int Kind;
			public LabelItem(int kind, TaggedWeight spec, int index, int offset)
			{
				Spec = spec;
				Index = index;
				Offset = offset;
				Kind = kind;
			}
		}
		/// <summary>
		/// A selected tagged line in plan. Index holds the level that GetLevel read from its XData.
		/// </summary>
		private struct Segment
		{
			public int Index;
			public Point2d Start;
			public Point2d End;
			public Segment(int index, Point2d start, Point2d end)
			{
				Index = index;
				Start = start;
				End = end;
			}
		}
		/// <summary>
		/// Positions successive labels: each CreateText uses the name for the item's Kind at the
		/// current centre, then steps centre back by Spacing along Direction, so a list of items
		/// comes out as an evenly spaced column.
		/// </summary>
		private sealed class TextLayout
		{
			public double Spacing;
			public string[] Haos;
			public Point2d centre;
			public Vector2d Direction;
			public double angle;
			public DBText CreateText(LabelItem jin)
			{
				DBText dbt = packing(jin, Haos[jin.Kind], centre, angle);
				centre = centre - Direction * Spacing;
				return dbt;
			}
		}
		private sealed class LabelCollector
		{
			public List<LabelItem> Items;
			/// <summary>
			/// Counts of zero or less are dropped, so callers may pass "l - 2" without checking.
			/// Items with the same Kind, spec and rounded length are merged by adding their counts.
			/// With Len 50, lengths 1230 and 1240 both round to 1250, so counts 4 and 3 become one
			/// item with Offset 7.
			/// </summary>
			public void CollectLabel(ParsedMeasure spec, int sl, int len, int tp)
			{
				if (sl > 0)
				{
					TaggedWeight tagged = (TaggedWeight)spec;
					len = RoundToLen(len);
					for (int i = 0; i < Items.Count; i++)
					{
						if (Items[i].Kind == tp && Items[i].Spec == tagged && Items[i].Index == len)
						{
							Items[i] = new LabelItem(tp, tagged, len, Items[i].Offset + sl);
							return;
						}
					}
					Items.Add(new LabelItem(tp, tagged, len, sl));
				}
			}
		}
		/// <summary>
		/// Index 1 or 2 opens the rule editor modally, seeded with the stored rule text and a
		/// sample. An edit stores the new text and clears the cache so GetSpec reparses it. If the
		/// rules end up empty, the selection falls back to 0, which re-enters this handler with
		/// nothing further to do.
		/// </summary>
		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			Pattern = comboBox1.SelectedIndex;
			if (Pattern == 1)
			{
				Point p = comboBox1.PointToScreen(new Point(-comboBox1.Height, comboBox1.Height));
				ScopeForm myf = new ScopeForm("02-33SC-24D {0}厅 {1}", "数字1=满足条件的代码 / 字母n=[n%50>=25?n+50:n]取50的整 / t=文字大小", "0,2,4,6<=20,24D,默认,3,02\n2,4\n6&10-18,28SC,24D,1\n20,24,26,02,28SC,1\n28,30,32,34,36,02,33SC,1\n>=38,02,33SC,D,4\n22-36,02,33SC,D,2", p, SpecH);
				myf.ShowDialog();
				if (myf.IsEdit)
				{
					SpecH = myf.DataString();
					specHRules = null;
				}
				if (string.IsNullOrEmpty(SpecH))
				{
					comboBox1.SelectedIndex = 0;
				}
			}
			else if (Pattern == 2)
			{
				Point p = comboBox1.PointToScreen(new Point(-comboBox1.Height, comboBox1.Height));
				ScopeForm myf = new ScopeForm("02-23SC-24D {0}厅 {1}", "数字1=满足条件的代码 / 字母n=[n%50>=25?n+50:n]取50的整 / t=文字大小", "0\n20,22,02,23SC,24D", p, SpecD);
				myf.ShowDialog();
				if (myf.IsEdit)
				{
					SpecD = myf.DataString();
					specDRules = null;
				}
				if (string.IsNullOrEmpty(SpecD))
				{
					comboBox1.SelectedIndex = 0;
				}
			}
		}
		private void comboBox2_SelectedIndexChanged(object sender, EventArgs e)
		{
			Pattern2 = comboBox2.SelectedIndex;
			if (Pattern2 == 1)
			{
				Point p = comboBox2.PointToScreen(new Point(-comboBox2.Height, comboBox2.Height));
				ScopeForm myf = new ScopeForm("02-23SC-24D {0}厅 {1}", "数字1=满足条件的代码 / 字母n=[n%50>=25?n+50:n]取50的整 / t=文字大小", "0,2,4,6<=<20,24D,默认\n02-2SC-24D\n>=20,02,23SC,24D", p, SpecH2);
				myf.ShowDialog();
				if (myf.IsEdit)
				{
					SpecH2 = myf.DataString();
					specH2Rules = null;
				}
				if (string.IsNullOrEmpty(SpecH2))
				{
					comboBox2.SelectedIndex = 0;
				}
			}
		}
		/// <summary>
		/// With a rule pattern chosen, the text is reset to the item label while the change handler
		/// is detached, so the assignment can't reopen the editor. Otherwise the typed spec is
		/// parsed: bad input reverts to the stored spec, and good input is normalised through
		/// ToString, written into item 0 and saved.
		/// </summary>
		private void comboBox1_Validating(object sender, CancelEventArgs e)
		{
			if (Pattern == 1 || Pattern == 2)
			{
				comboBox1.SelectedIndexChanged -= comboBox1_SelectedIndexChanged;
				comboBox1.Text = comboBox1.Items[Pattern].ToString();
				comboBox1.SelectedIndexChanged += comboBox1_SelectedIndexChanged;
			}
			else
			{
				string s = comboBox1.Text;
				ParsedMeasure? v = ParsedMeasure.TryParse(ref s, false);
				if (v == null)
				{
					comboBox1.Text = Spec1.ToString();
				}
				else
				{
					comboBox1.Text = v.Value.ToString();
					comboBox1.Items[0] = v.Value.ToString();
					Spec1 = (ParsedMeasure)v.Value.ToString();
				}
			}
		}
		/// <summary>
		/// Same as comboBox1_Validating for the second spec, which has only one rule pattern (index
		/// 1).
		/// </summary>
		private void comboBox2_Validating(object sender, CancelEventArgs e)
		{
			if (Pattern2 == 1)
			{
				comboBox2.SelectedIndexChanged -= comboBox2_SelectedIndexChanged;
				comboBox2.Text = comboBox2.Items[Pattern2].ToString();
				comboBox2.SelectedIndexChanged += comboBox2_SelectedIndexChanged;
			}
			else
			{
				string s = comboBox2.Text;
				ParsedMeasure? v = ParsedMeasure.TryParse(ref s, false);
				if (v == null)
				{
					comboBox2.Text = Spec2.ToString();
				}
				else
				{
					comboBox2.Text = v.Value.ToString();
					comboBox2.Items[0] = v.Value.ToString();
					Spec2 = (ParsedMeasure)v.Value.ToString();
				}
			}
		}
		/// <summary>
		/// The expression is test-evaluated with its single named variable set to 8, only to colour
		/// the box red on error. The trimmed text is saved even when it fails, so CollectLabels may
		/// later get an invalid expression.
		/// </summary>
		private void eventValidating_Expression(object sender, CancelEventArgs e)
		{
			TextBox comp = (TextBox)sender;
			string s = comp.Text.Trim();
			string err = "";
			ExpressionEvaluator evaluator = new ExpressionEvaluator(s, true, new NamedValue[] { new NamedValue(global::Resources.StringTable.Get(3406), 8d) });
			evaluator.TryEvaluate(ref err);
			comp.ForeColor = err == "" ? Color.Black : Color.Red;
			comp.Text = s;
			if (comp.Equals(textBox5))
			{
				Lae1 = s;
			}
			else if (comp.Equals(textBox4))
			{
				Lae2 = s;
			}
		}
		private void eventValidating_Max200(object sender, CancelEventArgs e)
		{
			TextBox comp = (TextBox)sender;
			// Conversion.Val reads the leading numeric part of the text, so "150mm" gives 150 and
			// text with no leading digits gives 0. Values above 200 are capped at 200.
			int iV = (int)Conversion.Val(comp.Text);
			if (iV > 200)
			{
				iV = 200;
			}
			StartD = iV;
			comp.Text = iV.ToString();
		}
		private void eventValidating_NonNegative(object sender, CancelEventArgs e)
		{
			TextBox comp = (TextBox)sender;
			// A negative entry is made positive instead of being rejected: "-30" is stored as 30.
			int iV = (int)Conversion.Val(comp.Text);
			if (iV < 0)
			{
				iV = -iV;
			}
			MinSpan = iV;
			comp.Text = iV.ToString();
		}
		private void eventValidating_0to1(object sender, CancelEventArgs e)
		{
			TextBox comp = (TextBox)sender;
			string s = comp.Text.Trim();
			// The value is made positive, capped at 1 and rounded to one decimal: "0.46" becomes
			// 0.5 and "-3" becomes 1.
			float iV = (float)Conversion.Val(s);
			if (iV < 0)
			{
				iV = -iV;
			}
			if (iV > 1)
			{
				iV = 1;
			}
			iV = (float)Math.Round(iV, 1);
			Num = iV;
			comp.Text = iV.ToString();
		}
		private void eventValidating_SpanLen(object sender, CancelEventArgs e)
		{
			ComboBox comp = (ComboBox)sender;
			int iV = (int)Conversion.Val(comp.Text);
			if (iV < 0)
			{
				iV = -iV;
			}
			// Only 0, 50, 100, 200 and 300 are kept as typed. Anything else snaps to 100 when it
			// is 70 or more, or to 50 below that: 150 becomes 100 and 60 becomes 50.
			switch (iV)
			{
				case 0:
				case 50:
				case 100:
				case 200:
				case 300:
					break;
				default:
					iV = iV >= 70 ? 100 : 50;
					break;
			}
			Len = iV;
			comp.Text = iV.ToString();
		}
		/// <summary>
		/// Trims the name and saves it to whichever of the two name settings belongs to the box.
		/// </summary>
		private void eventValidating_Name(object sender, CancelEventArgs e)
		{
			TextBox comp = (TextBox)sender;
			comp.Text = comp.Text.Trim();
			if (sender.Equals(textBox1))
			{
				Name1 = comp.Text;
			}
			if (sender.Equals(textBox7))
			{
				Name2 = comp.Text;
			}
		}
		private void eventValidating_50to600(object sender, CancelEventArgs e)
		{
			TextBox comp = (TextBox)sender;
			// Clamps the text height to 50..600: 20 becomes 50 and 900 becomes 600.
			int iV = (int)Conversion.Val(comp.Text);
			if (iV < 50)
			{
				iV = 50;
			}
			if (iV > 600)
			{
				iV = 600;
			}
			TextH = iV;
			comp.Text = iV.ToString();
		}
		/// <summary>
		/// Copies the names that AddLabels advanced back into the boxes. The Validating handlers
		/// are detached during the assignment so they don't write the same value back. The second
		/// box is left alone when no second name is set.
		/// </summary>
		private void matching()
		{
			textBox1.Validating -= eventValidating_Name;
			textBox1.Text = Name1;
			textBox1.Validating += eventValidating_Name;
			if (Name2 != "")
			{
				textBox7.Validating -= eventValidating_Name;
				textBox7.Text = Name2;
				textBox7.Validating += eventValidating_Name;
			}
		}
		/// <summary>
		/// Pattern 0 always gives Spec1. Pattern 1 checks the SpecH rules against count (the number
		/// read from plain text in the region), and pattern 2 checks the SpecD rules against the
		/// side's level. The first matching rule wins, and Spec1 is the fallback when none match.
		/// </summary>
		private static ParsedMeasure GetSpec(int level, int count)
		{
			if (Pattern == 0)
				return Spec1;
			ParsedMeasure? v = null;
			if (Pattern == 1)
			{
				if (specHRules == null)
				{
					specHRules = new List<PatternRule>();
					// Rule lines are split on '\n' only; blank lines become inert rules rather
					// than being skipped.
					string[] s = SpecH.Split('\n');
					for (int i = 0; i < s.Length; i++)
					{
						specHRules.Add(new PatternRule(s[i]));
					}
				}
				for (int k = 0; k < specHRules.Count; k++)
				{
					PatternRule rule = specHRules[k];
					v = rule.Matches(count);
					if (v != null)
						return v.Value;
				}
				return Spec1;
			}
			else if (Pattern == 2)
			{
				if (specDRules == null)
				{
					specDRules = new List<PatternRule>();
					string[] s = SpecD.Split('\n');
					for (int i = 0; i < s.Length; i++)
					{
						specDRules.Add(new PatternRule(s[i]));
					}
				}
				for (int k = 0; k < specDRules.Count; k++)
				{
					PatternRule rule = specDRules[k];
					v = rule.Matches(level);
					if (v != null)
						return v.Value;
				}
				return Spec1;
			}
			return Spec1;
		}
		/// <summary>
		/// Same scheme as GetSpec for the second spec: pattern 1 matches the SpecH2 rules against
		/// count, falling back to Spec2.
		/// </summary>
		private static ParsedMeasure GetSpec2(int count)
		{
			if (Pattern2 == 0)
				return Spec2;
			ParsedMeasure? v = null;
			if (Pattern2 == 1)
			{
				if (specH2Rules == null)
				{
					specH2Rules = new List<PatternRule>();
					string[] s = SpecH2.Split('\n');
					for (int i = 0; i < s.Length; i++)
					{
						specH2Rules.Add(new PatternRule(s[i]));
					}
				}
				for (int k = 0; k < specH2Rules.Count; k++)
				{
					PatternRule rule = specH2Rules[k];
					v = rule.Matches(count);
					if (v != null)
						return v.Value;
				}
				return Spec2;
			}
			return Spec2;
		}
		/// <summary>
		/// Makes sure the two layers exist, gives the drawing focus, and repeats point-based
		/// placement until a prompt is cancelled.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			Desk.AddLayer("JK-PW-PLUS CJ-红点");
			Desk.AddLayer("JK-PW-PLUS CJ-红线");
			Desk.GetFocus();
			while (PlaceByPoints())
			{
			}
		}
		/// <summary>
		/// Box-based placement, repeated through PlaceByWindowLoop until a pick is cancelled with
		/// nothing analysed.
		/// </summary>
		private void button2_Click(object sender, EventArgs e)
		{
			Desk.AddLayer("JK-PW-PLUS CJ-蓝点");
			Desk.AddLayer("JK-PW-PLUS CJ-蓝线");
			Desk.GetFocus();
			PlaceByWindowLoop();
		}
		/// <summary>
		/// Selection-based placement; PlaceBySelection returns false only when the selection prompt
		/// is cancelled.
		/// </summary>
		private void button3_Click(object sender, EventArgs e)
		{
			Desk.AddLayer("JK-PW-PLUS CJ-红点");
			Desk.AddLayer("JK-PW-PLUS CJ-红线");
			Desk.GetFocus();
			while (PlaceBySelection())
			{
			}
		}
		private static void PlaceByWindowLoop()
		{
			while (PlaceByWindow())
			{
			}
		}
		/// <summary>
		/// Collects boxes until AnalyzeWindow recognises a layout, then labels it. A cancel returns
		/// true once any box has been analysed, which keeps the outer loop asking, and false if
		/// none was, which ends it.
		/// </summary>
		private static bool PlaceByWindow()
		{
			int num = 0;
			List<ObjectId> dels = new List<ObjectId>();
			List<Span> Xout = new List<Span>();
			List<Span> Yout = new List<Span>();
			int rslt = -1;
			Bounds2.BoundingBox2d currentExtents = Bounds2.BoundingBox2d.Empty;
			while (true)
			{
				Bounds2.BoundingBox2d? extents = Desk.PickPolylinePoints(global::Resources.StringTable.Get(3520));
				if (extents == null)
				{
					return rslt != -1;
				}
				if (!extents.Value.IsEmpty())
				{
					// A box that overlaps the current one is merged into it as a union; a box
					// elsewhere starts over. Picking (0,0)-(100,100) then (50,50)-(300,200) gives
					// (0,0)-(300,200).
					currentExtents = currentExtents.Intersects(extents.Value) ? currentExtents | extents.Value : extents.Value;
					DrawExtents(currentExtents);
					Xout.Clear();
					Yout.Clear();
					// The lists are cleared before each analysis because AnalyzeWindow only
					// appends and merges.
					dels.Clear();
					rslt = AnalyzeWindow(currentExtents, Xout, Yout, dels, ref num);
					if (rslt != 0)
					{
						break;
					}
				}
			}
			// The smaller box side is compared with MinSpan. Layout 3 texts are rotated a quarter
			// turn so they run along the vertical strip.
			List<LabelItem> js = CollectLabels(rslt, (int)Math.Min(currentExtents.Width, currentExtents.Height), Xout, Yout, num);
			AddLabels(js, dels, currentExtents.Center(), Vector2d.YAxis, rslt == 3 ? Math.PI / 2 : 0);
			DrawInner(currentExtents, rslt, Xout, Yout);
			return true;
		}
		/// <summary>
		/// Stacks the items in a column centred on centre, advances the stored names, then adds all
		/// the texts and erases dels inside one committed transaction.
		/// </summary>
		private static void AddLabels(List<LabelItem> js, List<ObjectId> dels, Point2d centre, Vector2d N, double angle)
		{
			TextLayout layout = new TextLayout();
			layout.centre = centre;
			layout.Direction = N;
			layout.angle = angle;
			// Returning before the names are advanced means a region with no labels doesn't use up
			// a name.
			if (js.Count == 0)
				return;
			layout.Spacing = 1.35 * TextH;
			// Shifts the start so the column is centred. With TextH 500 and three items, Spacing
			// is 675, the first text sits at +675 and later ones at 0 and -675 along Direction.
			layout.centre += layout.Direction * ((js.Count - 1) * layout.Spacing / 2);
			string name = Name1;
			string name2 = Name2;
			layout.Haos = new string[2];
			// RaiseNO returns the label for this use and advances the name through the ref
			// argument; the advanced value is stored back so the next region gets the next name.
			layout.Haos[0] = ColumnLetter.RaiseNO(ref name);
			// The second name is used only when it is set and the last item is a Kind 1 item.
			// Otherwise Kind 1 items reuse the first name and the second name is not advanced.
			layout.Haos[1] = Name2 != "" && js[js.Count - 1].Kind != 0 ? ColumnLetter.RaiseNO(ref name2) : layout.Haos[0];
			Name1 = name;
			if (Name2 != "")
			{
				Name2 = name2;
			}
			if (form != null)
			{
				form.matching();
			}
			Func<LabelItem, DBText> q = layout.CreateText;
			// The document lock is needed because this runs from a modeless dialog rather than a
			// command.
			using (DocumentLock vL = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.LockDocument())
			{
				using (Transaction tr = Desk.Transaction())
				{
					BlockTableRecord s = Desk.GetModelSpace(tr, true);
					for (int i = 0; i < js.Count; i++)
					{
						DBText dbt = q(js[i]);
						s.AppendEntity(dbt);
						tr.AddNewlyCreatedDBObject(dbt, true);
					}
					// Earlier labels are erased in the same transaction as the new ones are added,
					// so both changes commit together.
					for (int i = 0; i < dels.Count; i++)
					{
						Entity e = tr.GetObject(dels[i], OpenMode.ForWrite) as Entity;
						e.Erase(true);
					}

					tr.Commit();
				}
			}
		}
		/// <summary>
		/// Reads a level from the third XData value when it is a string holding a TaggedWeight.
		/// Anything else, including short XData, counts as level 0.
		/// </summary>
		private static int GetLevel(TypedValue[] data)
		{
			if (data.Length > 2)
			{
				object V = data[2].Value;
				if (V is string)
				{
					string s = (string)V;
					TaggedWeight? tagged = TaggedWeight.Extract(ref s, false);
					if (tagged != null)
					{
						Level u = tagged.Value.Weight;
						return u.ToInt32();
					}
				}
			}
			return 0;
		}
		/// <summary>
		/// Finds the tagged lines crossing box a and merges them into horizontal (Xout) and
		/// vertical (Yout) spans clipped to the box. It then classifies the result: 1 for two spans
		/// each way, 2 or 3 for the two-by-one shapes described below, and 0 for anything
		/// unrecognised. num receives the last plain integer text found in the box.
		/// </summary>
		private static int AnalyzeWindow(Bounds2.BoundingBox2d a, List<Span> Xout, List<Span> Yout, List<ObjectId> dels, ref int num)
		{
			TypedValue[] typedVals = new TypedValue[4]
	{
	new TypedValue((int)DxfCode.Operator, global::Resources.StringTable.Get(3536)),
	new TypedValue((int)DxfCode.Start, global::Resources.StringTable.Get(3546)),
	new TypedValue((int)DxfCode.Start, global::Resources.StringTable.Get(3558)),
	new TypedValue((int)DxfCode.Operator, global::Resources.StringTable.Get(3570))
	};
			SelectionFilter filter = new SelectionFilter(typedVals);
			PromptSelectionResult rslt = Desk.Editor.SelectCrossingWindow(Extend.ToPoint3d(a.GetMinPoint()), Extend.ToPoint3d(a.GetMaxPoint()), filter);
			if (rslt.Status != PromptStatus.OK)
			{
				return 0;
			}
			using (Transaction tr = Desk.Transaction())
			{
				// Only text made wholly of digits, such as "12", is read as the count; "12a" is
				// ignored.
				Regex r = new Regex(@"^(?<d1>\d+)$");
				foreach (SelectedObject j in rslt.Value)
				{
					Entity ent = tr.GetObject(j.ObjectId, OpenMode.ForRead) as Entity;
					if (ent is Line)
					{
						ResultBuffer data = ent.GetXDataForApplication("BRIVOLIX");
						if (data != null)
						{
							typedVals = data.AsArray();
							if (Desk.IsID(typedVals, 11))
							{
								Line line = (Line)ent;
								int len = GetLevel(typedVals);
								// Lines within 2 units of level count as horizontal and feed Xout.
								// Lines within 2 units of vertical feed Yout, and any other line
								// is skipped.
								if (Math.Abs(line.StartPoint.Y - line.EndPoint.Y) < 2)
								{
									// maxx takes the lower X and minx the upper one, each clipped
									// to the box edges; the span is kept only if some length
									// remains inside the box.
									double maxx = Math.Min(line.StartPoint.X, line.EndPoint.X);
									double minx = Math.Max(line.StartPoint.X, line.EndPoint.X);
									maxx = Math.Max(a.MinX, maxx);
									minx = Math.Min(a.MaxX, minx);
									if (minx > maxx)
									{
										Span tuple = new Span(maxx, minx, len);
										for (int i = Xout.Count - 1; i >= 0; i--)
										{
											// Spans that overlap or lie within 1 unit are merged
											// and keep the higher tag. An existing [0,100] and a
											// new [100.5,300] become [0,300].
											if (Xout[i].Start <= tuple.End + 1 && Xout[i].End >= tuple.Start - 1)
											{
												tuple = new Span(Math.Min(tuple.Start, Xout[i].Start), Math.Max(tuple.End, Xout[i].End), Math.Max(tuple.Tag, Xout[i].Tag));
												Xout.RemoveAt(i);
											}
										}
										Xout.Add(tuple);
									}
								}
								else if (Math.Abs(line.StartPoint.X - line.EndPoint.X) < 2)
								{
									double maxy = Math.Min(line.StartPoint.Y, line.EndPoint.Y);
									double miny = Math.Max(line.StartPoint.Y, line.EndPoint.Y);
									maxy = Math.Max(a.MinY, maxy);
									miny = Math.Min(a.MaxY, miny);
									if (miny > maxy)
									{
										Span tuple = new Span(maxy, miny, len);
										for (int i = Yout.Count - 1; i >= 0; i--)
										{
											if (Yout[i].Start <= tuple.End + 1 && Yout[i].End >= tuple.Start - 1)
											{
												tuple = new Span(Math.Min(tuple.Start, Yout[i].Start), Math.Max(tuple.End, Yout[i].End), Math.Max(tuple.Tag, Yout[i].Tag));
												Yout.RemoveAt(i);
											}
										}
										Yout.Add(tuple);
									}
								}
							}
						}
					}
					else if (ent is DBText)
					{
						// Text carrying the app XData is one of this tool's own labels and is not
						// taken as the count.
						ResultBuffer data = ent.GetXDataForApplication("BRIVOLIX");
						if (data == null)
						{
							DBText text = (DBText)ent;
							if (r.IsMatch(text.TextString))
							{
								Match n = r.Match(text.TextString);
								num = int.Parse(n.Groups["d1"].Value);
							}
						}
					}
				}
			}
			// Spans of 50 units or less are dropped as noise before classification.
			for (int i = Xout.Count - 1; i >= 0; i--)
			{
				if (Xout[i].End - Xout[i].Start <= 50)
				{
					Xout.RemoveAt(i);
				}
			}
			for (int i = Yout.Count - 1; i >= 0; i--)
			{
				if (Yout[i].End - Yout[i].Start <= 50)
				{
					Yout.RemoveAt(i);
				}
			}
			if (Xout.Count == 0 || Yout.Count == 0)
			{
				return 0;
			}
			// Sorting by start makes index 0 the lower or left span, which CollectLabels and
			// DrawInner rely on when they measure the gap between spans.
			Xout.Sort((x, y) => { return x.Start.CompareTo(y.Start); });
			Yout.Sort((x, y) => { return x.Start.CompareTo(y.Start); });
			if (Xout.Count == 2 && Yout.Count == 2)
			{
				return 1;
			}
			// Layout 2 needs the two X spans to reach the box's left and right edges within 1 unit
			// and leave a gap of at least 50 between them, and the single Y span to run the full
			// box height.
			if (Xout.Count == 2 && Yout.Count == 1)
			{
				if (Math.Abs(Xout[0].Start - a.MinX) > 1 || Math.Abs(Xout[1].End - a.MaxX) > 1)
				{
					return 0;
				}
				if (Xout[0].End > Xout[1].Start - 50)
				{
					return 0;
				}
				if (Math.Abs(Yout[0].Start - a.MinY) < 1 && Math.Abs(Yout[0].End - a.MaxY) < 1)
				{
					return 2;
				}
			}
			// The mirror of layout 2 with the axes swapped, giving layout 3.
			if (Xout.Count == 1 && Yout.Count == 2)
			{
				if (Math.Abs(Yout[0].Start - a.MinY) > 1 || Math.Abs(Yout[1].End - a.MaxY) > 1)
				{
					return 0;
				}
				if (Yout[0].End > Yout[1].Start - 50)
				{
					return 0;
				}
				if (Math.Abs(Xout[0].Start - a.MinX) < 1 && Math.Abs(Xout[0].End - a.MaxX) < 1)
				{
					return 3;
				}
			}
			return 0;
		}
		/// <summary>
		/// Rounds half up to a multiple of Len: with Len 50, 1224 gives 1200 (remainder 24) and
		/// 1225 gives 1250. Len 0 leaves the value unchanged.
		/// </summary>
		private static int RoundToLen(int x)
		{
			if (Len == 0)
				return x;
			int remain = x % Len;
			x -= remain;
			if (remain * 2 >= Len)
				x += Len;
			return x;
		}
		/// <summary>
		/// Builds the label items for layout v. h is the region's smaller size and num the count
		/// read from text. Each side's length is the inner gap plus twice the expression value, and
		/// its count comes from ColumnLetter.GetSL applied to the side's span length.
		/// </summary>
		private static List<LabelItem> CollectLabels(int v, int h, List<Span> Xout, List<Span> Yout, int num)
		{
			LabelCollector collector = new LabelCollector();
			// The second expression and the extra Kind-g labels apply only to layout 1 when the
			// smaller side is at least MinSpan.
			bool rslt = v == 1 && h >= MinSpan;
			ExpressionEvaluator evaluator;
			if (rslt)
			{
				evaluator = new ExpressionEvaluator(Lae2, true, new NamedValue[] { new NamedValue(global::Resources.StringTable.Get(3668), num) });
			}
			else
			{
				evaluator = new ExpressionEvaluator(Lae1, true, new NamedValue[] { new NamedValue(global::Resources.StringTable.Get(3674), num) });
			}
			collector.Items = new List<LabelItem>();
			Action<ParsedMeasure, int, int, int> collect = collector.CollectLabel;
			ParsedMeasure spec;
			int cb, l;
			if (v == 1)
			{
				// The length uses the gap across the region. With Xout [0,300] and [2700,3000] the
				// gap is 2400, and if the expression gives 35 with the spec's level, cb is 2400 +
				// 70 = 2470.
				cb = (int)(Xout[1].Start - Xout[0].End);
				spec = GetSpec(Yout[0].Tag, num);
				evaluator.SetVariable(global::Resources.StringTable.Get(3680), spec.Level.ToInt32());
				cb += (int)evaluator.GetValue() * 2;
				// GetSL gets the side's own span length, the spec amount, StartD and Num; the
				// returned count is merged by spec and rounded length in the collector.
				l = ColumnLetter.GetSL((int)(Yout[0].End - Yout[0].Start), spec.GetAmount(), StartD, Num);
				collect(spec, l, cb, 0);

				cb = (int)(Xout[1].Start - Xout[0].End);
				spec = GetSpec(Yout[1].Tag, num);
				evaluator.SetVariable(global::Resources.StringTable.Get(3686), spec.Level.ToInt32());
				cb += (int)evaluator.GetValue() * 2;
				l = ColumnLetter.GetSL((int)(Yout[1].End - Yout[1].Start), spec.GetAmount(), StartD, Num);
				collect(spec, l, cb, 0);

				cb = (int)(Yout[1].Start - Yout[0].End);
				spec = GetSpec(Xout[0].Tag, num);
				evaluator.SetVariable(global::Resources.StringTable.Get(3692), spec.Level.ToInt32());
				cb += (int)evaluator.GetValue() * 2;
				l = ColumnLetter.GetSL((int)(Xout[0].End - Xout[0].Start), spec.GetAmount(), StartD, Num);
				collect(spec, l, cb, 0);

				cb = (int)(Yout[1].Start - Yout[0].End);
				spec = GetSpec(Xout[1].Tag, num);
				evaluator.SetVariable(global::Resources.StringTable.Get(3698), spec.Level.ToInt32());
				cb += (int)evaluator.GetValue() * 2;
				l = ColumnLetter.GetSL((int)(Xout[1].End - Xout[1].Start), spec.GetAmount(), StartD, Num);
				collect(spec, l, cb, 0);
				// Two extra items use the second spec with a start value of 0, each counted two
				// fewer than GetSL returns. Counts that drop to 0 or less are skipped by the
				// collector.
				if (rslt)
				{
					// g selects Kind 1 only when a second name exists; otherwise these items merge
					// with the main Kind 0 labels.
					int g = Name2 != "" ? 1 : 0;
					spec = GetSpec2(num);
					evaluator.SetVariable(global::Resources.StringTable.Get(3704), spec.Level.ToInt32());
					cb = (int)evaluator.GetValue() * 2;
					int b = (int)(Xout[1].Start - Xout[0].End) + cb;
					l = ColumnLetter.GetSL((int)(Yout[1].Start - Yout[0].End), spec.GetAmount(), 0, Num);
					collect(spec, l - 2, b, g);
					b = (int)(Yout[1].Start - Yout[0].End) + cb;
					l = ColumnLetter.GetSL((int)(Xout[1].Start - Xout[0].End), spec.GetAmount(), 0, Num);
					collect(spec, l - 2, b, g);
				}
			}
			else if (v == 2)
			{
				// Layouts 2 and 3 have only one counted side, and they pass twice StartD to GetSL
				// instead of StartD.
				cb = (int)(Xout[1].Start - Xout[0].End);
				spec = GetSpec(Yout[0].Tag, num);
				evaluator.SetVariable(global::Resources.StringTable.Get(3710), spec.Level.ToInt32());
				cb += (int)evaluator.GetValue() * 2;
				l = ColumnLetter.GetSL((int)(Yout[0].End - Yout[0].Start), spec.GetAmount(), StartD * 2, Num);
				collect(spec, l, cb, 0);
			}
			else if (v == 3)
			{
				cb = (int)(Yout[1].Start - Yout[0].End);
				spec = GetSpec(Xout[0].Tag, num);
				evaluator.SetVariable(global::Resources.StringTable.Get(3716), spec.Level.ToInt32());
				cb += (int)evaluator.GetValue() * 2;
				l = ColumnLetter.GetSL((int)(Xout[0].End - Xout[0].Start), spec.GetAmount(), StartD * 2, Num);
				collect(spec, l, cb, 0);
			}
			return collector.Items;
		}
		/// <summary>
		/// Builds one centred label text at TextH with the given rotation and the current text
		/// style. The XData tag 12 lets PlaceByPoints find it later for erasing. Kind 0 goes on the
		/// plain text layer and other kinds on the second text layer.
		/// </summary>
		private static DBText packing(LabelItem jin, string name, Point2d centre, double angle)
		{
			DBText dbt = new DBText();
			dbt.Position = Extend.ToPoint3d(centre);
			dbt.Height = TextH;
			dbt.TextString = "(名称 " + name + ") (户型 " + jin.Index + "-" + jin.Offset + jin.Spec.ToString();
			dbt.HorizontalMode = TextHorizontalMode.TextCenter;
			dbt.VerticalMode = TextVerticalMode.TextVerticalMid;
			dbt.AlignmentPoint = dbt.Position;
			dbt.Rotation = angle;
			dbt.TextStyleId = Desk.GetTextStyle();
			ResultBuffer rb = new ResultBuffer();
			rb.Add(new TypedValue(1001, "BRIVOLIX"));
			rb.Add(new TypedValue(1070, 12));
			dbt.XData = rb;
			dbt.Layer = jin.Kind == 0 ? "JK-PW-PLUS CJ-文字" : "JK-PW-PLUS CJ-文字（装饰）";
			return dbt;
		}
		/// <summary>
		/// Outlines the box with temporary editor vectors; they are not database entities and
		/// disappear on the next redraw.
		/// </summary>
		private static void DrawExtents(Bounds2.BoundingBox2d a)
		{
			Desk.Editor.DrawVector(new Point3d(a.MinX, a.MinY, 0.0), new Point3d(a.MaxX, a.MinY, 0.0), 5, true);
			Desk.Editor.DrawVector(new Point3d(a.MaxX, a.MinY, 0.0), new Point3d(a.MaxX, a.MaxY, 0.0), 5, true);
			Desk.Editor.DrawVector(new Point3d(a.MaxX, a.MaxY, 0.0), new Point3d(a.MinX, a.MaxY, 0.0), 5, true);
			Desk.Editor.DrawVector(new Point3d(a.MinX, a.MaxY, 0.0), new Point3d(a.MinX, a.MinY, 0.0), 5, true);
		}
		/// <summary>
		/// Outlines the inner opening: a rectangle between the span ends for layout 1, two vertical
		/// lines at the inner X edges for layout 2, and two horizontal lines at the inner Y edges
		/// for layout 3.
		/// </summary>
		private static void DrawInner(Bounds2.BoundingBox2d a, int num, List<Span> Xout, List<Span> Yout)
		{
			if (num == 1)
			{
				Desk.Editor.DrawVector(new Point3d(Xout[0].End, Yout[0].End, 0.0), new Point3d(Xout[1].Start, Yout[0].End, 0.0), 5, true);
				Desk.Editor.DrawVector(new Point3d(Xout[1].Start, Yout[0].End, 0.0), new Point3d(Xout[1].Start, Yout[1].Start, 0.0), 5, true);
				Desk.Editor.DrawVector(new Point3d(Xout[1].Start, Yout[1].Start, 0.0), new Point3d(Xout[0].End, Yout[1].Start, 0.0), 5, true);
				Desk.Editor.DrawVector(new Point3d(Xout[0].End, Yout[1].Start, 0.0), new Point3d(Xout[0].End, Yout[0].End, 0.0), 5, true);
			}
			else if (num == 2)
			{
				Desk.Editor.DrawVector(new Point3d(Xout[0].End, a.MinY, 0.0), new Point3d(Xout[0].End, a.MaxY, 0.0), 5, true);
				Desk.Editor.DrawVector(new Point3d(Xout[1].Start, a.MinY, 0.0), new Point3d(Xout[1].Start, a.MaxY, 0.0), 5, true);
			}
			else if (num == 3)
			{
				Desk.Editor.DrawVector(new Point3d(a.MinX, Yout[0].End, 0.0), new Point3d(a.MaxX, Yout[0].End, 0.0), 5, true);
				Desk.Editor.DrawVector(new Point3d(a.MinX, Yout[1].Start, 0.0), new Point3d(a.MaxX, Yout[1].Start, 0.0), 5, true);
			}
		}
		/// <summary>
		/// Reads an axis from four points, p1 through p4, taken as distances along the p1→p2
		/// direction, and two or four crossing points measured across it. It then scans tagged
		/// lines for levels, collects old labels and the count, and places labels. Returns false
		/// only when a required prompt is cancelled.
		/// </summary>
		private static bool PlaceByPoints()
		{
			string firstPrompt = "选择第一点";
			Point2d? p1 = UserPrompts.GetPoint(firstPrompt);
			if (p1 == null)
			{
				return false;
			}
			Point2d? p2 = UserPrompts.GetPoint("选择低一建筑轮廓第二点", p1);
			if (p2 == null)
			{
				return false;
			}
			Point2d? p3 = UserPrompts.GetPoint("选择低二建筑轮廓第二点", p2);
			if (p3 == null)
			{
				return false;
			}
			Point2d? p4 = UserPrompts.GetPoint("选择低三建筑轮廓第二点", p3);
			if (p4 == null)
			{
				return false;
			}
			string crossPrompt = "第一个交点";
			Point2d? c1 = UserPrompts.GetPoint(crossPrompt);
			if (c1 == null)
			{
				return false;
			}
			Point2d? c2 = UserPrompts.GetPoint("第二个交点", c1);
			if (c2 == null)
			{
				return false;
			}
			// Cancelling the third crossing point is allowed and gives the two-point layout 2.
			// After a third point, however, cancelling the fourth ends the loop.
			Point2d? c3 = UserPrompts.GetPoint("第三个交点", c2);
			Point2d? c4 = null;
			if (c3 != null)
			{
				c4 = UserPrompts.GetPoint("第四个交点", c3);
				if (c4 == null)
				{
					return false;
				}
			}
			Point2d centre = p1.Value;
			Vector2d dir = (p2.Value - p1.Value).GetNormal();
			Vector2d nextdir = Extend.Perpendicular(dir);
			double[] iptlst = new double[3];
			double[] cptlst = new double[c3 != null ? 4 : 2];
			iptlst[0] = dir.DotProduct(p2.Value - centre);
			iptlst[1] = dir.DotProduct(p3.Value - centre);
			iptlst[2] = dir.DotProduct(p4.Value - centre);
			// Distances along the axis must not decrease, p2 ≤ p3 ≤ p4. Otherwise nothing is
			// placed, and returning true asks again.
			if (iptlst[0] > iptlst[1] || iptlst[1] > iptlst[2])
			{
				return true;
			}
			cptlst[0] = nextdir.DotProduct(c1.Value - centre);
			cptlst[1] = nextdir.DotProduct(c2.Value - centre);
			if (cptlst.Length > 2)
			{
				cptlst[2] = nextdir.DotProduct(c3.Value - centre);
			}
			if (cptlst.Length > 2)
			{
				cptlst[3] = nextdir.DotProduct(c4.Value - centre);
			}
			// Sorting lets the crossing points be picked in any order; the lowest two and the
			// highest two then form the Y spans.
			Array.Sort(cptlst);
			List<ObjectId> dels = new List<ObjectId>();
			List<Span> Xout = new List<Span>();
			List<Span> Yout = new List<Span>();
			int cnt = 0;
			// The X spans run from p1 to the first distance and from the second to the third
			// distance. Tags start at 0 and are raised below by tagged lines found in the region.
			Xout.Add(new Span(0, iptlst[0], 0));
			Xout.Add(new Span(iptlst[1], iptlst[2], 0));

			Yout.Add(new Span(cptlst[0], cptlst[1], 0));
			if (cptlst.Length > 2)
			{
				Yout.Add(new Span(cptlst[2], cptlst[3], 0));
			}
			// Corners of the region: along the axis from 0 to the last distance, across it from
			// the lowest to the highest crossing value.
			Point2d[] ptlst = new Point2d[4];
			ptlst[0] = centre + nextdir * cptlst[0];
			ptlst[3] = centre + nextdir * cptlst[cptlst.Length - 1];
			ptlst[1] = ptlst[0] + dir * iptlst[2];
			ptlst[2] = ptlst[3] + dir * iptlst[2];
			Point3dCollection window = new Point3dCollection();
			window.Add(Extend.ToPoint3d(ptlst[0]));
			window.Add(Extend.ToPoint3d(ptlst[1]));
			window.Add(Extend.ToPoint3d(ptlst[2]));
			window.Add(Extend.ToPoint3d(ptlst[3]));
			Bounds2.BoundingBox2d currentExtents = new Bounds2.BoundingBox2d(ptlst);
			TypedValue[] typedVals1 = new TypedValue[4]
	{
	new TypedValue((int)DxfCode.Operator, global::Resources.StringTable.Get(3952)),
	new TypedValue((int)DxfCode.Start, global::Resources.StringTable.Get(3962)),
	new TypedValue((int)DxfCode.Start, global::Resources.StringTable.Get(3974)),
	new TypedValue((int)DxfCode.Operator, global::Resources.StringTable.Get(3986))
	};
			SelectionFilter filter = new SelectionFilter(typedVals1);
			// The view is set to the region before the crossing-polygon selection, and the value
			// ClampViewToRect returned is handed to ApplyViewBounds afterwards.
			currentExtents = View.ClampViewToRect(currentExtents.GetMinPoint(), currentExtents.GetMaxPoint());
			PromptSelectionResult rslt = Desk.Editor.SelectCrossingPolygon(window, filter);
			View.ApplyViewBounds(currentExtents);
			if (rslt.Status == PromptStatus.OK)
			{
				using (Transaction tr = Desk.Transaction())
				{
					Regex r = new Regex(@"^(?<d1>\d+)$");
					foreach (SelectedObject j in rslt.Value)
					{
						Entity ent = tr.GetObject(j.ObjectId, OpenMode.ForRead) as Entity;
						if (ent is Line)
						{
							ResultBuffer data = ent.GetXDataForApplication("BRIVOLIX");
							if (data != null)
							{
								TypedValue[] typedVals = data.AsArray();
								if (Desk.IsID(typedVals, 11))
								{
									Line line = (Line)ent;
									int len = GetLevel(typedVals);
									Vector2d lineDir = (Extend.ToPoint2d(line.EndPoint) - Extend.ToPoint2d(line.StartPoint)).GetNormal();
									// Lines within about 1.15 degrees of the axis (dot above
									// 0.9998) raise the tag of the X span they overlap, but only
									// in the four-point layout. The test against the first span
									// comes first.
									if (Math.Abs(dir.DotProduct(lineDir)) > 0.9998)
									{
										if (cptlst.Length > 2)
										{
											double mindis = dir.DotProduct(Extend.ToPoint2d(line.StartPoint) - centre);
											double maxdis = dir.DotProduct(Extend.ToPoint2d(line.EndPoint) - centre);
											if (mindis > maxdis)
											{
												UserPrompts.Swap(ref mindis, ref maxdis);
											}
											if (mindis < iptlst[0] && maxdis > 0)
											{
												Xout[0] = new Span(Xout[0].Start, Xout[0].End, Math.Max(Xout[0].Tag, len));
											}
											else if (mindis < iptlst[2] && maxdis > iptlst[1])
											{
												Xout[1] = new Span(Xout[1].Start, Xout[1].End, Math.Max(Xout[1].Tag, len));
											}
										}
									}
									else if (Math.Abs(nextdir.DotProduct(lineDir)) > 0.9998)
									{
										double mindis = nextdir.DotProduct(Extend.ToPoint2d(line.StartPoint) - centre);
										double maxdis = nextdir.DotProduct(Extend.ToPoint2d(line.EndPoint) - centre);
										if (mindis > maxdis)
										{
											UserPrompts.Swap(ref mindis, ref maxdis);
										}
										if (mindis < cptlst[1] && maxdis > cptlst[0])
										{
											Yout[0] = new Span(Yout[0].Start, Yout[0].End, Math.Max(Yout[0].Tag, len));
										}
										else if (cptlst.Length > 2 && mindis < cptlst[3] && maxdis > cptlst[2])
										{
											Yout[1] = new Span(Yout[1].Start, Yout[1].End, Math.Max(Yout[1].Tag, len));
										}
									}
								}
							}
						}
						else if (ent is DBText)
						{
							ResultBuffer data = ent.GetXDataForApplication("BRIVOLIX");
							if (data != null)
							{
								// Old labels carrying tag 12 are queued so AddLabels erases them
								// when the new ones are written.
								if (Desk.IsID(data.AsArray(), 12))
								{
									dels.Add(j.ObjectId);
								}
							}
							else
							{
								DBText text = (DBText)ent;
								if (r.IsMatch(text.TextString))
								{
									Match n = r.Match(text.TextString);
									cnt = int.Parse(n.Groups["d1"].Value);
								}
							}
						}
					}
				}
			}
			// Two crossing points give layout 2 and four give layout 1; layout 3 is never produced
			// here.
			int num = cptlst.Length <= 2 ? 2 : 1;
			// The label column is centred midway across the crossing range and halfway along the
			// axis distance.
			Point2d labelCentre = centre + nextdir * (cptlst[0] + (cptlst[cptlst.Length - 1] - cptlst[0]) / 2);
			labelCentre += dir * iptlst[2] / 2;
			List<LabelItem> js = CollectLabels(num, (int)Math.Min(iptlst[2], cptlst[cptlst.Length - 1] - cptlst[0]), Xout, Yout, cnt);
			AddLabels(js, dels, labelCentre, nextdir, dir.Angle);
			return true;
		}
		/// <summary>
		/// Builds the region from a user selection of tagged lines. The axis comes from the first
		/// line, lines are merged into spans along and across it, edges are refined by
		/// CheckBoundaries, and the result is labelled and outlined. Returns false only when the
		/// selection is cancelled.
		/// </summary>
		private static bool PlaceBySelection()
		{
			TypedValue[] typedVals = new TypedValue[2]
	{
	new TypedValue((int)DxfCode.Start, "LINE"),
	new TypedValue((int)DxfCode.ExtendedDataRegAppName, "JK-PW-PLUS")
	};
			SelectionFilter flt = new SelectionFilter(typedVals);
			PromptSelectionResult rslt = Desk.Editor.GetSelection(flt);
			if (rslt.Status != PromptStatus.OK)
			{
				return false;
			}
			List<Segment> lines = new List<Segment>();
			using (Transaction tr = Desk.Transaction())
			{
				foreach (SelectedObject j in rslt.Value)
				{
					Line line = (Line)tr.GetObject(j.ObjectId, OpenMode.ForRead);
					ResultBuffer data = line.GetXDataForApplication("BRIVOLIX");
					typedVals = data.AsArray();
					if (Desk.IsID(typedVals, 11))
					{
						lines.Add(new Segment(GetLevel(typedVals), Extend.ToPoint2d(line.StartPoint), Extend.ToPoint2d(line.EndPoint)));
					}
				}
			}
			// Fewer than three tagged lines can't form a region; returning true asks for another
			// selection.
			if (lines.Count < 3)
			{
				return true;
			}
			Vector2d dir = Vector2d.XAxis;
			// The axis follows the first line only when it is diagonal by at least 2 units in both
			// X and Y; otherwise the world X axis is used, so level and vertical lines map onto X
			// and Y.
			if (Math.Abs(lines[0].Start.X - lines[0].End.X) >= 2 && Math.Abs(lines[0].Start.Y - lines[0].End.Y) >= 2)
			{
				dir = (lines[0].End - lines[0].Start).GetNormal();
			}
			Vector2d nextdir = Extend.Perpendicular(dir);
			Point2d centre = lines[0].Start;
			List<ObjectId> dels = new List<ObjectId>();
			List<Span> Xout = new List<Span>();
			List<Span> Yout = new List<Span>();
			double[] dirRange = null;
			double[] nextRange = null;
			// Adds interval [b,c] to ss, swallowing every overlapping span and keeping the highest
			// tag. Unlike AnalyzeWindow there is no 1 unit tolerance, so spans that merely come
			// close stay apart.
			Action<List<Span>, int, double, double> mergeSpan = (ss, a, b, c) =>
			{
				if (b > c)
				{
					UserPrompts.Swap(ref b, ref c);
				}
				for (int i = ss.Count - 1; i >= 0; i--)
				{
					if (ss[i].Start <= c && ss[i].End >= b)
					{
						b = Math.Min(b, ss[i].Start);
						c = Math.Max(c, ss[i].End);
						a = Math.Max(a, ss[i].Tag);
						ss.RemoveAt(i);
					}
				}
				ss.Add(new Span(b, c, a));
			};
			for (int i = 0; i < lines.Count; i++)
			{
				double ans1 = dir.DotProduct(lines[i].Start - centre);
				double ans2 = dir.DotProduct(lines[i].End - centre);
				double ans3 = nextdir.DotProduct(lines[i].Start - centre);
				double ans4 = nextdir.DotProduct(lines[i].End - centre);
				// A line whose two ends project within 2 units along dir runs across the axis and
				// feeds Yout; dirRange records where such lines sit along dir. The other branch
				// does the same for Xout and nextRange.
				if (Math.Abs(ans1 - ans2) < 2)
				{
					mergeSpan(Yout, lines[i].Index, ans3, ans4);
					if (dirRange == null)
					{
						dirRange = new double[2]
					{
					ans1, ans1
					};
					}
					else
					{
						dirRange[0] = Math.Min(dirRange[0], ans1);
						dirRange[1] = Math.Max(dirRange[1], ans1);
					}
				}
				else if (Math.Abs(ans3 - ans4) < 2)
				{
					mergeSpan(Xout, lines[i].Index, ans1, ans2);
					if (nextRange == null)
					{
						nextRange = new double[2]
				{
				ans3, ans3
				};
					}
					else
					{
						nextRange[0] = Math.Min(nextRange[0], ans3);
						nextRange[1] = Math.Max(nextRange[1], ans3);
					}
				}
			}
			Xout.Sort((a, b) => { return a.Start.CompareTo(b.Start); });
			Yout.Sort((a, b) => { return a.Start.CompareTo(b.Start); });
			// Only the 2×2, 1×2 and 2×1 shapes go on. Each of them has at least one span in each
			// list, so both dirRange and nextRange are set by the time they are used below.
			if (!(Xout.Count == 2 && Yout.Count == 2 || Xout.Count == 1 && Yout.Count == 2 || Xout.Count == 2 && Yout.Count == 1))
			{
				return true;
			}
			// Outer rectangle from the lowest start to the highest end of the spans in each
			// direction, expressed in the dir/nextdir frame.
			Point2d[] ptlst = new Point2d[4];
			ptlst[0] = centre + dir * Xout[0].Start;
			ptlst[3] = ptlst[0];
			ptlst[0] += nextdir * Yout[0].Start;
			ptlst[3] += nextdir * Yout[Yout.Count - 1].End;
			ptlst[1] = ptlst[0] + dir * (Xout[Xout.Count - 1].End - Xout[0].Start);
			ptlst[2] = ptlst[3] + dir * (Xout[Xout.Count - 1].End - Xout[0].Start);
			int cnt = 0;
			// The midpoints of dirRange and nextRange are the reference positions CheckBoundaries
			// uses to decide which lines cut the spans and on which side.
			if (!CheckBoundaries(ptlst, centre, dir, nextdir, Xout, Yout, dirRange[0] / 2 + dirRange[1] / 2, nextRange[0] / 2 + nextRange[1] / 2, dels, ref cnt))
			{
				return true;
			}
			// Layout 1 by default. A single X span gives layout 3 with text along nextdir, and a
			// single Y span gives layout 2.
			int num = 1;
			double angle = dir.Angle;
			if (Xout.Count == 1)
			{
				num = 3;
				angle = nextdir.Angle;
			}
			if (Yout.Count == 1)
			{
				num = 2;
			}
			Point2d labelCentre = centre + dir * (Xout[Xout.Count - 1].End / 2 + Xout[0].Start / 2);
			labelCentre += nextdir * (Yout[Yout.Count - 1].End / 2 + Yout[0].Start / 2);
			List<LabelItem> js = CollectLabels(num, (int)Math.Min(Xout[Xout.Count - 1].End - Xout[0].Start, Yout[Yout.Count - 1].End - Yout[0].Start), Xout, Yout, cnt);
			AddLabels(js, dels, labelCentre, nextdir, angle);
			Desk.Editor.DrawVector(Extend.ToPoint3d(ptlst[0]), Extend.ToPoint3d(ptlst[1]), 5, true);
			Desk.Editor.DrawVector(Extend.ToPoint3d(ptlst[1]), Extend.ToPoint3d(ptlst[2]), 5, true);
			Desk.Editor.DrawVector(Extend.ToPoint3d(ptlst[2]), Extend.ToPoint3d(ptlst[3]), 5, true);
			Desk.Editor.DrawVector(Extend.ToPoint3d(ptlst[3]), Extend.ToPoint3d(ptlst[0]), 5, true);
			// For the 2×2 layout the inner opening between the spans is outlined as well.
			if (Xout.Count == 2 && Yout.Count == 2)
			{
				ptlst[0] = centre + dir * Xout[0].End;
				ptlst[3] = ptlst[0];
				ptlst[0] += nextdir * Yout[0].End;
				ptlst[3] += nextdir * Yout[Yout.Count - 1].Start;
				ptlst[1] = ptlst[0] + dir * (Xout[Xout.Count - 1].Start - Xout[0].End);
				ptlst[2] = ptlst[3] + dir * (Xout[Xout.Count - 1].Start - Xout[0].End);
				Desk.Editor.DrawVector(Extend.ToPoint3d(ptlst[0]), Extend.ToPoint3d(ptlst[1]), 5, true);
				Desk.Editor.DrawVector(Extend.ToPoint3d(ptlst[1]), Extend.ToPoint3d(ptlst[2]), 5, true);
				Desk.Editor.DrawVector(Extend.ToPoint3d(ptlst[2]), Extend.ToPoint3d(ptlst[3]), 5, true);
				Desk.Editor.DrawVector(Extend.ToPoint3d(ptlst[3]), Extend.ToPoint3d(ptlst[0]), 5, true);
			}
			return true;
		}
		/// <summary>
		/// Trims the spans using plain lines (those without the app XData) that cross the region's
		/// reference lines, counting cuts per direction. It succeeds only with more than one cut in
		/// each direction, and then reads the count from plain integer text inside the trimmed
		/// rectangle.
		/// </summary>
		private static bool CheckBoundaries(Point2d[] ptlst, Point2d centre, Vector2d dir, Vector2d nextdir, List<Span> Xout, List<Span> Yout, double di, double next, List<ObjectId> dels, ref int cnt)
		{
			Bounds2.BoundingBox2d currentExtents = new Bounds2.BoundingBox2d(ptlst);
			Point3dCollection pc = new Point3dCollection();
			pc.Add(Extend.ToPoint3d(ptlst[0]));
			pc.Add(Extend.ToPoint3d(ptlst[1]));
			pc.Add(Extend.ToPoint3d(ptlst[2]));
			pc.Add(Extend.ToPoint3d(ptlst[3]));
			TypedValue[] typedVals = new TypedValue[1]
	{new TypedValue((int)DxfCode.Start, "LINE")};
			currentExtents = View.ClampViewToRect(currentExtents.GetMinPoint(), currentExtents.GetMaxPoint());
			PromptSelectionResult rslt = Desk.Editor.SelectCrossingPolygon(pc, new SelectionFilter(typedVals));
			int cX0 = 0;
			int cY0 = 0;
			if (rslt.Status == PromptStatus.OK)
			{
				using (Transaction tr = Desk.Transaction())
				{
					foreach (SelectedObject j in rslt.Value)
					{
						Line line = (Line)tr.GetObject(j.ObjectId, OpenMode.ForRead);
						ResultBuffer data = line.GetXDataForApplication("BRIVOLIX");
						if (data == null)
						{
							// A line running across the axis that straddles the reference position
							// next cuts an X span at the line's position d.
							if (Math.Abs(dir.DotProduct(Extend.ToPoint2d(line.EndPoint) - Extend.ToPoint2d(line.StartPoint))) < 2)
							{
								double x = nextdir.DotProduct(Extend.ToPoint2d(line.StartPoint) - centre);
								double y = nextdir.DotProduct(Extend.ToPoint2d(line.EndPoint) - centre);
								if ((x <= next && next <= y) || (y <= next && next <= x))
								{
									double d = dir.DotProduct(Extend.ToPoint2d(line.StartPoint) - centre);
									// With two X spans, a cut inside the first moves its start and
									// a cut inside the second moves its end. With Xout [0,300] and
									// [2700,3000], a cut at 100 makes the first [100,300].
									if (Xout.Count == 2)
									{
										if (Xout[0].Start < d && d < Xout[0].End)
										{
											Xout[0] = new Span(d, Xout[0].End, Xout[0].Tag);
											cX0++;
										}
										else if (Xout[1].Start < d && d < Xout[1].End)
										{
											Xout[1] = new Span(Xout[1].Start, d, Xout[1].Tag);
											cX0++;
										}
									}
									else if (Xout[0].Start < d && d < Xout[0].End)
									{
										// With one X span, the side of di that the cut falls on
										// decides whether the start or the end moves; a cut
										// exactly at di is ignored.
										if (d < di)
										{
											Xout[0] = new Span(d, Xout[0].End, Xout[0].Tag);
											cX0++;
										}
										else if (d > di)
										{
											Xout[0] = new Span(Xout[0].Start, d, Xout[0].Tag);
											cX0++;
										}
									}
								}
							}
							else if (Math.Abs(nextdir.DotProduct(Extend.ToPoint2d(line.EndPoint) - Extend.ToPoint2d(line.StartPoint))) < 2)
							{
								double x = dir.DotProduct(Extend.ToPoint2d(line.StartPoint) - centre);
								double y = dir.DotProduct(Extend.ToPoint2d(line.EndPoint) - centre);
								if ((x <= di && di <= y) || (y <= di && di <= x))
								{
									double d = nextdir.DotProduct(Extend.ToPoint2d(line.StartPoint) - centre);
									if (Yout.Count == 2)
									{
										if (Yout[0].Start < d && d < Yout[0].End)
										{
											Yout[0] = new Span(d, Yout[0].End, Yout[0].Tag);
											cY0++;
										}
										else if (Yout[1].Start < d && d < Yout[1].End)
										{
											Yout[1] = new Span(Yout[1].Start, d, Yout[1].Tag);
											cY0++;
										}
									}
									else if (Yout[0].Start < d && d < Yout[0].End)
									{
										if (d < next)
										{
											Yout[0] = new Span(d, Yout[0].End, Yout[0].Tag);
											cY0++;
										}
										else if (d > next)
										{
											Yout[0] = new Span(Yout[0].Start, d, Yout[0].Tag);
											cY0++;
										}
									}
								}
							}
						}
					}
				}
			}
			// The text search runs only on success and uses the trimmed rectangle, so numbers
			// outside the refined edges are not taken as the count.
			if (cX0 > 1 && cY0 > 1)
			{
				ptlst[0] = centre + dir * Xout[0].Start;
				ptlst[3] = ptlst[0];
				ptlst[0] += nextdir * Yout[0].Start;
				ptlst[3] += nextdir * Yout[Yout.Count - 1].End;
				ptlst[1] = ptlst[0] + dir * (Xout[Xout.Count - 1].End - Xout[0].Start);
				ptlst[2] = ptlst[3] + dir * (Xout[Xout.Count - 1].End - Xout[0].Start);
				pc = new Point3dCollection();
				pc.Add(Extend.ToPoint3d(ptlst[0]));
				pc.Add(Extend.ToPoint3d(ptlst[1]));
				pc.Add(Extend.ToPoint3d(ptlst[2]));
				pc.Add(Extend.ToPoint3d(ptlst[3]));
				typedVals = new TypedValue[1]
		{new TypedValue((int)DxfCode.Start, "TEXT")};
				rslt = Desk.Editor.SelectCrossingPolygon(pc, new SelectionFilter(typedVals));
				if (rslt.Status == PromptStatus.OK)
				{
					using (Transaction tr = Desk.Transaction())
					{
						Regex r = new Regex(@"^(?<d1>\d+)$");
						foreach (SelectedObject j in rslt.Value)
						{
							DBText text = tr.GetObject(j.ObjectId, OpenMode.ForRead) as DBText;
							ResultBuffer data = text.GetXDataForApplication("BRIVOLIX");
							if (data == null && r.IsMatch(text.TextString))
							{
								Match n = r.Match(text.TextString);
								cnt = int.Parse(n.Groups["d1"].Value);
							}
						}
					}
				}
			}
			// The view is restored on both outcomes before the cut counts decide the result.
			View.ApplyViewBounds(currentExtents);
			if (cX0 > 1)
			{
				return cY0 > 1;
			}
			return false;
		}
	}
	
}
