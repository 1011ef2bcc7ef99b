/*
 * A Windows Forms control that shows a shared 板属性 settings object in a property grid above two
 * rows of buttons. Each button asks SnowAttribute.Command for a SnowDraw by a fixed command name
 * and returns quietly if none comes back. Otherwise it passes a tool callback to that SnowDraw.
 * Four handlers first give the tool Setup and GetHao through SetValue; the other two set the
 * static FloorComputeToolA.IsLianXu flag instead. Both setups must happen before Sw.Command runs.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Snow;
using Grand;
using System.Drawing;
using EvroZo.Tool;

namespace EvroZo
{
	public class PinBanControl : UserControl
	{
		private System.ComponentModel.IContainer components;
		private PropertyGrid propertyGrid1;
		private TableLayoutPanel tableLayoutPanel1;
		internal Button button3;
		internal Button button5;
		internal Button button4;
		private TableLayoutPanel tableLayoutPanel2;
		internal Button button1;
		internal Button button2;
		internal Button button7;

		public PinBanControl()
		{
			this.InitializeComponent();
			// Setup exists before Load binds it to the grid, so handlers and GetHao never see it
			// null.
			this.Setup = new 板属性();
		}
		private void Form7_Load(object sender, EventArgs e)
		{
			propertyGrid1.SelectedObject = Setup;
			propertyGrid1.Location = new Point(0, 0);
			propertyGrid1.Width = this.Width;
			tableLayoutPanel2.Width = this.Width;
			tableLayoutPanel1.Width = this.Width;
		}
		/// <summary>
		/// Keeps the grid and both button rows as wide as the control whenever it resizes.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			propertyGrid1.Width = this.Width;
			tableLayoutPanel2.Width = this.Width;
			tableLayoutPanel1.Width = this.Width;
			base.OnSizeChanged(e);
		}
		#region 未整理的

		public 板属性 Setup;
		
		public void button2_Click(object sender, EventArgs e)
		{
			SnowDraw Sw = (SnowDraw)SnowAttribute.Command("板-上PAD带状200间距30连线脚(无划线)", null);
			if(Sw==null)
			{
				return;
			}
			EvroZo.Tool.LineQuXIAoQIUTool.SetValue(Setup, new Func<string>(GetHao));
			Sw.Command(LineQuXIAoQIUTool.Draw, true);
		}
		public void button7_Click(object sender, EventArgs e)
		{
			SnowDraw Sw = (SnowDraw)SnowAttribute.Command("板-脚位独立(无外框)", null);
			if(Sw==null)
			{
				return;
			}
			板_脚位_独立PADTool.SetValue(Setup,new Func<string>(GetHao));
			Sw.Command(板_脚位_独立PADTool.Draw, true);
		}
		
		public void button1_Click(object sender, EventArgs e)
		{
			SnowDraw Sw = (SnowDraw)SnowAttribute.Command("板-上BGA格1350PAD304间距1900连线脚(无划线)", null);
			if(Sw==null)
			{
				return;
			}
			PingBanFenBuJinTool.SetValue(Setup,new Func<string>(GetHao));
			Sw.Command(PingBanFenBuJinTool.Draw, true);
		}
		
		public void button5_Click(object sender, EventArgs e)
		{
			SnowDraw Sw = (SnowDraw)SnowAttribute.Command("板-上BGA类1350铺WY(无划线)", null);
			if(Sw==null)
			{
				return;
			}
			// IsLianXu is static, so it must be set on every click before Compute runs; button4
			// sets it to true.
			FloorComputeToolA.IsLianXu=false;
			Sw.Command(FloorComputeToolA.Compute, true);
		}
		
		public void button4_Click(object sender, EventArgs e)
		{
			SnowDraw Sw = (SnowDraw)SnowAttribute.Command("板-上BGA类1350铺%(无划线)", null);
			if(Sw==null)
			{
				return;
			}
			FloorComputeToolA.IsLianXu=true;
			Sw.Command(FloorComputeToolA.Compute, true);
		}
		
		public void button3_Click(object sender, EventArgs e)
		{
			SnowDraw Sw = (SnowDraw)SnowAttribute.Command("板-下方格PAD400连线脚(无划线)", null);
			if(Sw==null)
			{
				return;
			}
			LineXiaGeTool.SetValue(Setup,new Func<string>(GetHao));
			Sw.Command(LineXiaGeTool.Draw2, true);
		}
		
		/// <summary>
		/// Returns the current BHao trimmed and stores the next one, ending in Val of the last
		/// digits-plus-suffix run, plus one. For "A12x" it returns "A12x" and stores "A" +
		/// (Val("12x")+1) + "x". A blank BHao gives "", and one without digits comes back
		/// unchanged.
		/// </summary>
		public string GetHao()
		{
			string hao = Setup.BHao;
			string result = hao;
			if (string.IsNullOrWhiteSpace(hao))
			{
				return "";
			}
			string pattern = "\\d+([^\\d]*)$";
			if (Regex.IsMatch(hao, pattern))
			{
				Match match = Regex.Match(hao, pattern);
				string value = match.Groups[0].Value;
				result = new Regex(pattern).Replace(hao, value, 1);
				int num = (int)Grand.Text.Val(value) + 1;
				hao = new Regex(pattern).Replace(hao, num.ToString() + match.Groups[1].Value, 1);
				Setup.BHao = hao;
				// Reassigning the selected object makes the grid show the advanced BHao.
				propertyGrid1.SelectedObject = Setup;
			}
			return result.Trim();
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.propertyGrid1 = new PropertyGrid();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.button3 = new Button();
			this.button5 = new Button();
			this.button4 = new Button();
			this.tableLayoutPanel2 = new TableLayoutPanel();
			this.button7 = new Button();
			this.button2 = new Button();
			this.button1 = new Button();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.CommandsVisibleIfAvailable = false;
			this.propertyGrid1.HelpVisible = false;
			this.propertyGrid1.Location = new Point(0, 0);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.PropertySort = PropertySort.Categorized;
			this.propertyGrid1.Size = new Size(207, 269);
			this.propertyGrid1.TabIndex = 3;
			this.propertyGrid1.ToolbarVisible = false;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 3;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			this.tableLayoutPanel1.Controls.Add(this.button3, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.button5, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.button4, 1, 0);
			this.tableLayoutPanel1.Location = new Point(3, 316);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new Size(204, 32);
			this.tableLayoutPanel1.TabIndex = 5;
			// 
			// button3
			// 
			this.button3.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.button3.Location = new Point(139, 3);
			this.button3.Name = "button3";
			this.button3.Size = new Size(62, 25);
			this.button3.TabIndex = 2;
			this.button3.Text = "";
			this.button3.Click += new EventHandler(this.button3_Click);
			// 
			// button5
			// 
			this.button5.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.button5.Location = new Point(3, 3);
			this.button5.Name = "button5";
			this.button5.Size = new Size(62, 25);
			this.button5.TabIndex = 0;
			this.button5.Text = "";
			this.button5.Click += new EventHandler(this.button5_Click);
			// 
			// button4
			// 
			this.button4.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.button4.Location = new Point(71, 3);
			this.button4.Name = "button4";
			this.button4.Size = new Size(62, 25);
			this.button4.TabIndex = 1;
			this.button4.Text = "";
			this.button4.Click += new EventHandler(this.button4_Click);
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 3;
			this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			this.tableLayoutPanel2.Controls.Add(this.button7, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.button2, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.button1, 2, 0);
			this.tableLayoutPanel2.Location = new Point(3, 275);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel2.Size = new Size(204, 32);
			this.tableLayoutPanel2.TabIndex = 6;
			// 
			// button7
			// 
			this.button7.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.button7.Location = new Point(70, 3);
			this.button7.Name = "button7";
			this.button7.Size = new Size(61, 25);
			this.button7.TabIndex = 3;
			this.button7.Text = "";
			this.button7.Click += new EventHandler(this.button7_Click);
			// 
			// button2
			// 
			this.button2.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.button2.Location = new Point(3, 3);
			this.button2.Name = "button2";
			this.button2.Size = new Size(61, 25);
			this.button2.TabIndex = 0;
			this.button2.Text = "";
			this.button2.Click += new EventHandler(this.button2_Click);
			// 
			// button1
			// 
			this.button1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.button1.Location = new Point(137, 3);
			this.button1.Name = "button1";
			this.button1.Size = new Size(64, 25);
			this.button1.TabIndex = 2;
			this.button1.Text = "";
			this.button1.Click += new EventHandler(this.button1_Click);
			// 
			// PinBanControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel2);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.propertyGrid1);
			this.Name = "PinBanControl";
			this.Size = new Size(210, 356);
			this.Load += new EventHandler(this.Form7_Load);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
