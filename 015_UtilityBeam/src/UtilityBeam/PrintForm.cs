using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Diagnostics;
using System.Windows.Forms;
using System;

using Grand;
using Snow;

namespace UtilityBeam
{
	public class PrintForm : Form
	{
		/// <summary>
		/// Zero-based index of the page the next PrintPage call draws. It rises with each page and
		/// returns to 0 after the last, so every print or preview run starts again at the first
		/// strip.
		/// </summary>
		private int curPageIndex = 0;
		private float printerScale = 1.0f;
		/// <summary>
		/// Corners of the drawing region to print. Every strip and page count is derived from these
		/// two points.
		/// </summary>
		private Point2d printMin, printMax;
		private List<Entity> printEnts;
		internal SnowDraw Drawer = null;
		private bool designChange = false;
		/// <summary>
		/// colCnt is the number of pages the region is split into. It stays at -1 until
		/// cboPages_SelectedIndexChanged first sets it.
		/// </summary>
		private int rowPag = 0, colPag = 0, colCnt = -1;
		/// <summary>
		/// Mouse position from the previous middle-button event, used to turn each move into an
		/// incremental pan.
		/// </summary>
		private Point lastPoint;

		#region " Windows 窗体设计器生成的代码 "

		[System.Diagnostics.DebuggerNonUserCode()]
		public PrintForm()
		{
			InitializeComponent();
		}

		internal delegate void CloseCallback2();
		/// <summary>
		/// Invoked once when the form closes, after BaseScale is reset.
		/// </summary>
		internal CloseCallback2 CloseCallback = null;

		[System.Diagnostics.DebuggerNonUserCode()]
		public PrintForm(Point2d minpt, Point2d maxpt, List<Entity> ents, SnowDraw draw)
		{
			InitializeComponent();
			printMin = minpt;
			printMax = maxpt;
			printEnts = ents;
			Drawer = draw;

			// The active form loses TopMost while the preview is open; PrintForm_FormClosed sets
			// it back.
			if (VerClass.ActiveForm != null)
				VerClass.ActiveForm.TopMost = false;
		}

		private System.ComponentModel.IContainer components = null;
		private ToolStrip toolStrip1;
		private ToolStripButton tsbPrint;
		private ToolStripButton tsbFit;
		private ToolStripComboBox cboSetting;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripLabel lblPrinter;
		private ToolStripComboBox cboPrinter;
		private ToolStripLabel lblPaper;
		private ToolStripComboBox cboPaperSize;
		private ToolStripComboBox cboOritation;
		private ToolStripLabel lblMargin;
		private ToolStripComboBox cboMargin;
		private ToolStripLabel lblPages;
		private ToolStripComboBox cboAdjustment;
		private ToolStripLabel lblStyle;
		private ToolStripComboBox cboPrintStyle;
		private PrintDocument printDocument;
		private PrintPreviewControl ptv;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintForm));
			this.toolStrip1 = new ToolStrip();
			this.tsbPrint = new ToolStripButton();
			this.tsbFit = new ToolStripButton();
			this.cboSetting = new ToolStripComboBox();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.lblPrinter = new ToolStripLabel();
			this.cboPrinter = new ToolStripComboBox();
			this.lblPaper = new ToolStripLabel();
			this.cboPaperSize = new ToolStripComboBox();
			this.cboOritation = new ToolStripComboBox();
			this.lblMargin = new ToolStripLabel();
			this.cboMargin = new ToolStripComboBox();
			this.lblPages = new ToolStripLabel();
			this.cboAdjustment = new ToolStripComboBox();
			this.lblStyle = new ToolStripLabel();
			this.cboPrintStyle = new ToolStripComboBox();
			this.printDocument = new PrintDocument();
			this.ptv = new PrintPreviewControl();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.AutoSize = false;
			this.toolStrip1.BackgroundImage = (Image)resources.GetObject("toolStrip1.BackgroundImage");
			this.toolStrip1.Items.AddRange(new ToolStripItem[] {
				this.tsbPrint,
				this.tsbFit,
				this.cboSetting,
				this.toolStripSeparator1,
				this.lblPrinter,
				this.cboPrinter,
				this.lblPaper,
				this.cboPaperSize,
				this.cboOritation,
				this.lblMargin,
				this.cboMargin,
				this.lblPages,
				this.cboAdjustment,
				this.lblStyle,
				this.cboPrintStyle});
			this.toolStrip1.Location = new Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new Size(1109, 35);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// tsbPrint
			// 
			this.tsbPrint.Font = new Font("Microsoft YaHei", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
			this.tsbPrint.Image = (Image)resources.GetObject("tsbPrint.Image");
			this.tsbPrint.ImageTransparentColor = Color.Magenta;
			this.tsbPrint.Margin = new Padding(3, 1, 1, 2);
			this.tsbPrint.Name = "tsbPrint";
			this.tsbPrint.Size = new Size(52, 32);
			this.tsbPrint.Text = "Print";
			this.tsbPrint.Click += new EventHandler(this.tsbPrint_Click);
			// 
			// tsbFit
			// 
			this.tsbFit.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tsbFit.Image = (Image)resources.GetObject("tsbFit.Image");
			this.tsbFit.ImageScaling = ToolStripItemImageScaling.None;
			this.tsbFit.ImageTransparentColor = Color.Magenta;
			this.tsbFit.Name = "tsbFit";
			this.tsbFit.Size = new Size(23, 32);
			this.tsbFit.Text = "Fit";
			this.tsbFit.Click += new EventHandler(this.scaleToolStripMenuItem_Click);
			// 
			// cboSetting
			// 
			this.cboSetting.AutoSize = false;
			this.cboSetting.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboSetting.Items.AddRange(new object[] {
				"Auto",
				"25%",
				"50%",
				"75%",
				"100%",
				"150%",
				"200%"});
			this.cboSetting.Name = "cboSetting";
			this.cboSetting.Size = new Size(60, 25);
			this.cboSetting.ToolTipText = "Zoom";
			this.cboSetting.SelectedIndexChanged += new EventHandler(this.tsmiSetting_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new Size(6, 35);
			// 
			// lblPrinter
			// 
			this.lblPrinter.Margin = new Padding(5, 1, 0, 2);
			this.lblPrinter.Name = "lblPrinter";
			this.lblPrinter.Size = new Size(44, 32);
			this.lblPrinter.Text = "Printer";
			// 
			// cboPrinter
			// 
			this.cboPrinter.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboPrinter.DropDownWidth = 220;
			this.cboPrinter.Name = "cboPrinter";
			this.cboPrinter.Size = new Size(200, 35);
			this.cboPrinter.ToolTipText = "Printer";
			this.cboPrinter.SelectedIndexChanged += new EventHandler(this.cboPrinter_SelectedIndexChanged);
			// 
			// lblPaper
			// 
			this.lblPaper.Margin = new Padding(5, 1, 0, 2);
			this.lblPaper.Name = "lblPaper";
			this.lblPaper.Size = new Size(56, 32);
			this.lblPaper.Text = "Paper";
			// 
			// cboPaperSize
			// 
			this.cboPaperSize.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboPaperSize.DropDownWidth = 140;
			this.cboPaperSize.Name = "cboPaperSize";
			this.cboPaperSize.Size = new Size(98, 35);
			this.cboPaperSize.ToolTipText = "Paper size";
			// 
			// cboOritation
			// 
			this.cboOritation.AutoSize = false;
			this.cboOritation.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboOritation.Items.AddRange(new object[] {
				"Landscape",
				"Portrait"});
			this.cboOritation.Margin = new Padding(5, 0, 5, 0);
			this.cboOritation.Name = "cboOritation";
			this.cboOritation.Size = new Size(55, 25);
			this.cboOritation.ToolTipText = "Orientation";
			this.cboOritation.SelectedIndexChanged += new EventHandler(this.cboOritation_SelectedIndexChanged);
			// 
			// lblMargin
			// 
			this.lblMargin.Margin = new Padding(5, 1, 0, 2);
			this.lblMargin.Name = "lblMargin";
			this.lblMargin.Size = new Size(44, 32);
			this.lblMargin.Text = "Margin";
			// 
			// cboMargin
			// 
			this.cboMargin.AutoSize = false;
			this.cboMargin.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboMargin.Items.AddRange(new object[] {
				"0",
				"10",
				"20",
				"30",
				"40",
				"50"});
			this.cboMargin.Name = "cboMargin";
			this.cboMargin.Size = new Size(55, 25);
			this.cboMargin.ToolTipText = "Margin";
			// 
			// lblPages
			// 
			this.lblPages.Margin = new Padding(5, 1, 0, 2);
			this.lblPages.Name = "lblPages";
			this.lblPages.Size = new Size(56, 32);
			this.lblPages.Text = "Pages";
			// 
			// cboAdjustment
			// 
			this.cboAdjustment.AutoSize = false;
			this.cboAdjustment.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboAdjustment.Items.AddRange(new object[] {
				"Auto",
				"1",
				"2",
				"3",
				"4",
				"5",
				"6"});
			this.cboAdjustment.Name = "cboAdjustment";
			this.cboAdjustment.Size = new Size(55, 25);
			this.cboAdjustment.ToolTipText = "Pages";
			this.cboAdjustment.SelectedIndexChanged += new EventHandler(this.cboAdjustment_SelectedIndexChanged);
			// 
			// lblStyle
			// 
			this.lblStyle.Margin = new Padding(5, 1, 0, 2);
			this.lblStyle.Name = "lblStyle";
			this.lblStyle.Size = new Size(56, 32);
			this.lblStyle.Text = "Style";
			// 
			// cboPrintStyle
			// 
			this.cboPrintStyle.AutoSize = false;
			this.cboPrintStyle.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboPrintStyle.Items.AddRange(new object[] {
				"Style 1",
				"Style 2",
				"Style 3"});
			this.cboPrintStyle.Name = "cboPrintStyle";
			this.cboPrintStyle.Size = new Size(55, 25);
			this.cboPrintStyle.ToolTipText = "Print style";
			this.cboPrintStyle.SelectedIndexChanged += new EventHandler(this.tsmi_ZOOMOUT_Click);
			// 
			// printDocument
			// 
			this.printDocument.PrintPage += new PrintPageEventHandler(this.printDocument_PrintPage);
			// 
			// ptv
			// 
			this.ptv.AutoZoom = false;
			this.ptv.Dock = DockStyle.Fill;
			this.ptv.Document = this.printDocument;
			this.ptv.Location = new Point(0, 35);
			this.ptv.Name = "ptv";
			this.ptv.Size = new Size(1109, 652);
			this.ptv.TabIndex = 1;
			this.ptv.Zoom = 0.5637296834901625D;
			this.ptv.MouseDown += new MouseEventHandler(this.ptv_MouseDown);
			this.ptv.MouseEnter += new EventHandler(this.panel2_MouseEnter);
			// 
			// PrintForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = SystemColors.ButtonShadow;
			this.ClientSize = new Size(1109, 687);
			this.Controls.Add(this.ptv);
			this.Controls.Add(this.toolStrip1);
			this.Margin = new Padding(2);
			this.MinimumSize = new Size(600, 399);
			this.Name = "PrintForm";
			this.ShowIcon = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Print Preview";
			this.WindowState = FormWindowState.Maximized;
			this.FormClosed += new FormClosedEventHandler(this.PrintForm_FormClosed);
			this.Load += new EventHandler(this.PrintForm_Load);
			this.Resize += new EventHandler(this.cboSizeSetting_SelectedIndexChanged);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
		}
        #endregion
		private void PrintForm_Load(object sender, EventArgs e)
		{
			foreach (String item in GetLocalPrinters())
			{
				cboPrinter.Items.Add(item);
			}
			// Index 0 is the default printer, because GetLocalPrinters puts it first. Setting the
			// index fires cboPrinter_SelectedIndexChanged, which fills the paper list that the
			// following lines depend on.
			cboPrinter.SelectedIndex = 0;

			cboPrintStyle.SelectedIndex = 2;
			// Landscape is set before the orientation combo is set to index 0, so its handler sees
			// no change and does not recompute the pages.
			printDocument.DefaultPageSettings.Landscape = true;
			cboOritation.SelectedIndex = 0;

			cboSetting.SelectedIndex = 0;
			cboAdjustment.SelectedIndex = 0;

			#region " 自动纠正打印尺寸 "
			cboMargin.SelectedIndex = Properties.Settings.Default.PrintMargins;

			// A saved paper index that is -1 or past the end of the current printer's list falls
			// back to 0.
			if (Properties.Settings.Default.PrintSizeIndex == -1 || Properties.Settings.Default.PrintSizeIndex > cboPaperSize.Items.Count - 1)
				Properties.Settings.Default.PrintSizeIndex = 0;

			if (Properties.Settings.Default.PrintSizeIndex > -1)
				cboPaperSize.SelectedIndex = Properties.Settings.Default.PrintSizeIndex;
			// These handlers are attached only after the saved indices are restored, so restoring
			// does not save the settings again. The direct call below then applies paper, margins
			// and page count once.
			cboPaperSize.SelectedIndexChanged += new EventHandler(cboPaperSize_SelectedIndexChanged);
			cboMargin.SelectedIndexChanged += new EventHandler(cboMargin_SelectedIndexChanged);
			cboPaperSize_SelectedIndexChanged(null, null);
			#endregion
			ptv.MouseWheel += new MouseEventHandler(ptv_MouseWheel);
			ptv.MouseMove += new MouseEventHandler(ptv_MouseMove);

			cboPages_SelectedIndexChanged(0);
	
		}

		private void printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{

			// With one page or fewer, the whole region is printed on a single page.
			Point2d pt1 = printMin, pt2=printMax;
			
			
			if (colCnt > 1)
			{
				// Landscape cuts the region into vertical strips from left to right. Example: X
				// from 0 to 300 with colCnt 3 gives page 1 the range 100 to 200.
				if (cboOritation.SelectedIndex == 0)
				{
					double delt = (printMax.X - printMin.X) / colCnt;
					pt1.X = printMin.X + delt * curPageIndex;
					pt2.X = pt1.X + delt;
				}
				else
				{
					double delt = (printMax.Y - printMin.Y) / colCnt;
					// Portrait cuts horizontal strips from the top down. Example: Y from 0 to 300
					// with colCnt 3 gives page 0 the range 200 to 300.
					pt1.Y = printMax.Y - delt * (curPageIndex + 1);
					pt2.Y = pt1.Y + delt;
				}
			}

			Rectangle rect = e.MarginBounds;
			Graphics g = e.Graphics;
			//打印线条
			
			Drawer.PrintingEntity(g, printEnts, pt1, pt2, rect, true, cboPrintStyle.SelectedIndex, 1f, 1f);
			curPageIndex++;
			// When colCnt is 1 or less, the index reaches 1, which is not below colCnt, so the job
			// stops after one page.
			if (curPageIndex < colCnt)
				e.HasMorePages = true;
			else
			{
				e.HasMorePages = false;
				curPageIndex = 0;
			}
		}

		/// <summary>
		/// fit of 0 or -1 picks the page count automatically; any other value forces that count.
		/// Example: dx 1000, dy 200 on 297x210 mm paper gives displayWidth ≈ 565.7, so pgs = 2.
		/// BaseScale is then 1000·210/(200·297)/2 ≈ 1.77.
		/// </summary>
		private void cboPages_SelectedIndexChanged(int fit = 0)
		{
			Bound2d rect = new Bound2d(printMin, printMax);
			double xmin = rect.X1, xmax = rect.X2;
			// The vertical extent is taken 100 units larger than the bound, so dy = Y2 − Y1 + 100.
			double ymin = rect.Y2, ymax = rect.Y1 - 100;
			double dx = xmax - xmin;
			double dy = ymin - ymax;

			double printerWidth = GetPaperWidth();
			double printerHeight = GetPaperHeight();
			double displayWidth = dy * printerWidth * 2/ printerHeight;
			int pgs = (int)Math.Ceiling(dx / displayWidth);
		
			if (fit ==0 || fit==-1)
				colCnt = pgs;
			else
				colCnt = fit;

			VerClass.BaseScale = dx * printerHeight / (dy * printerWidth) / colCnt;
		}

		/// <summary>
		/// 设置预览界面、打印界面的尺寸大小
		/// </summary>
		/// <param name="refresh"></param>
		public void SetPanelSize(bool refresh=false)
		{
			// Auto fits the whole page into the window. Paper size is in hundredths of an inch,
			// and 75 pixels of height are held back. The smaller ratio wins: 1100/1169 ≈ 0.94
			// against 612/827 ≈ 0.74 gives 0.74.
			if (cboSetting.SelectedIndex == -1 || cboSetting.SelectedIndex == 0)
			{
				float nWidth = ((float)this.Width) / GetPaperWidth(false);
				float nHeight = ((float)(this.Height - 75)) / GetPaperHeight(false);
				printerScale = Math.Min(nWidth, nHeight);
			} 
			else
			{
				// A fixed zoom such as "150%" becomes 1.5.
				int zoom = int.Parse(cboSetting.SelectedItem.ToString().Replace("%", ""));
				printerScale = ((float)zoom) / 100;
			}
			// The zoom is assigned from the scale on each call. 0.67 is
			// used when the scale is not positive.
			ptv.Zoom = printerScale > 0 ? printerScale : 0.67;
		}

		private void cboSizeSetting_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetPanelSize(true);
		}

		private void PrintForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Returns BaseScale to 1, since cboPages_SelectedIndexChanged had changed it for
			// printing.
			VerClass.BaseScale = 1;
			if (CloseCallback != null)
				CloseCallback();

			if (VerClass.ActiveForm != null)
				VerClass.ActiveForm.TopMost = true;
		}

		private void tsbPrint_Click(object sender, EventArgs e)
		{
			try
			{
				// designChange stays true only while Print runs, and is cleared whether or not
				// Print throws.
				designChange = true;

				printDocument.Print();

			}
			catch (Exception err)
			{
				MessageBox.Show(err.Message);
			}
			designChange = false;
		}

		private void cboPrinter_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Changing the printer rebuilds the paper list in the printer's own PaperSizes order.
			// cboMargin_SelectedIndexChanged relies on that order to look sizes up by index. The
			// selection is matched by name to the default paper.
			printDocument.DefaultPageSettings.PrinterSettings.PrinterName = cboPrinter.SelectedItem.ToString();
			cboPaperSize.Items.Clear();
			foreach (PaperSize pi in printDocument.PrinterSettings.PaperSizes)
			{
				cboPaperSize.Items.Add(pi.PaperName);
			}
			cboPaperSize.SelectedItem = printDocument.DefaultPageSettings.PaperSize.PaperName;
			ptv.InvalidatePreview();
		}

		public String DefaultPrinter()
		{
			return printDocument.PrinterSettings.PrinterName;
		}

		public List<String> GetLocalPrinters()
		{
			// The default printer comes first, then every other installed printer once.
			List<String> lxjs = new List<string>();
			lxjs.Add(DefaultPrinter());
			foreach (string fPrinterName in PrinterSettings.InstalledPrinters)
			{
				if (!lxjs.Contains(fPrinterName))
					lxjs.Add(fPrinterName);
			}
			return lxjs;
		}
		public List<String> GetPaperSizes()
		{
			List<String> ls = new List<string>();
			foreach (PaperSize pi in printDocument.PrinterSettings.PaperSizes)
			{
				// Stops once 16 distinct names are collected.
				if (ls.Count>15)
				{ break; }
				if (!ls.Contains(pi.PaperName))
					ls.Add(pi.PaperName);
			}
			// Resets the page paper to the printer's default size.
			printDocument.DefaultPageSettings.PaperSize = printDocument.PrinterSettings.DefaultPageSettings.PaperSize;
			return ls;
		}

		public int GetPaperWidth(bool mm = true)
		{
			PaperSize ps = printDocument.DefaultPageSettings.PaperSize;
			// PaperSize is in hundredths of an inch, and landscape swaps the sides. Example: A4
			// 827×1169 in landscape gives 1169, which is 296.9 mm, truncated to 296.
			int w = printDocument.DefaultPageSettings.Landscape ? ps.Height : ps.Width;
			if (mm) w = (int)((w * 1f) / 100 * 25.4f);
			return w;
		}

		public int GetPaperHeight(bool mm = true)
		{
			PaperSize ps = printDocument.DefaultPageSettings.PaperSize;
			int h = printDocument.DefaultPageSettings.Landscape ? ps.Width : ps.Height;
			if (mm) h = (int)((h * 1f) / 100 * 25.4f);
			return h;
		}

		private void tsmi_ZOOMIN_Click(object sender, EventArgs e)
		{
			ptv.InvalidatePreview();
		}

		/// <summary>
		/// Wired to the print style combo: the preview redraws, and PrintPage reads the new style
		/// index.
		/// </summary>
		private void tsmi_ZOOMOUT_Click(object sender, EventArgs e)
		{
			ptv.InvalidatePreview();
		}

		void ptv_MouseWheel(object sender, MouseEventArgs e)
		{
			// Each notch scales the zoom by 1.5 or 0.67. Zooming stops once it reaches 10 going up
			// or 0.0786 going down, so the last step can overshoot those values.
			if (e.Delta > 0 && ptv.Zoom >= 10)
			{
				return;
			}
			else if (e.Delta < 0 && ptv.Zoom <= 0.0786)
			{
				return;//最小缩放   
			}
			else
			{
				ptv.Zoom *= e.Delta > 0 ? 1.5 : 0.67;
			}       
		}

		private void cboPaperSize_SelectedIndexChanged(object sender, EventArgs e)
		{
			cboMargin_SelectedIndexChanged(null, null);
			// If Auto is already selected, setting index 0 again would not raise the event, so the
			// handler is called directly.
			if (cboAdjustment.SelectedIndex == 0) cboAdjustment_SelectedIndexChanged(null, null);
			else cboAdjustment.SelectedIndex = 0;
			ptv.InvalidatePreview();

			Properties.Settings.Default.PrintSizeIndex = cboPaperSize.SelectedIndex;
			Properties.Settings.Default.Save();
		}

		private void cboMargin_SelectedIndexChanged(object sender, EventArgs e)
		{
			int margin = int.Parse(cboMargin.SelectedItem.ToString());
			// Margins are in hundredths of an inch. With no paper selected, the printer's first
			// paper size is used.
			int size = (cboPaperSize.SelectedIndex == -1) ? 0 : cboPaperSize.SelectedIndex;
			PaperSize sel = printDocument.PrinterSettings.PaperSizes[size];
			printDocument.DefaultPageSettings.PaperSize = sel;
			printDocument.DefaultPageSettings.Margins = new Margins(margin, margin, margin, margin);
			ptv.InvalidatePreview();

			#region " 记住打印尺寸 "
			Properties.Settings.Default.PrintMargins = cboMargin.SelectedIndex;
			Properties.Settings.Default.Save();
			#endregion
		}

		private void cboOritation_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool bOritation = printDocument.DefaultPageSettings.Landscape;//横置
			bool compare = (cboOritation.SelectedIndex == 0) ? true : false;
			// Acts only on a real change. Index 0 of cboAdjustment passes 0, which means automatic
			// pages. Columns lays the pages side by side in the preview.
			if (bOritation != compare)
			{
				printDocument.DefaultPageSettings.Landscape = compare;
				cboPages_SelectedIndexChanged(cboAdjustment.SelectedIndex);
				ptv.Columns = colCnt;
				ptv.InvalidatePreview();
			}
		}

		private void tsmiSetting_Click(object sender, EventArgs e)
		{
			SetPanelSize();
		}

		private void scaleToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Selecting Auto fires tsmiSetting_Click, which refits the page. If Auto is already
			// selected, nothing happens.
			if (cboSetting.SelectedIndex != 0) cboSetting.SelectedIndex = 0;
		}

		private void cboAdjustment_SelectedIndexChanged(object sender, EventArgs e)
		{
			int last = colCnt;

			// For indices 1–6, the index equals the page count, because the items are "Auto", then
			// "1" to "6".
			if (cboAdjustment.SelectedIndex == 0)
			{
				cboPages_SelectedIndexChanged(-1);
			}
			else
			{				
				colCnt = cboAdjustment.SelectedIndex;
				// An unchanged count returns before the preview is invalidated.
				if (last == colCnt) return;
				cboPages_SelectedIndexChanged(colCnt);
			}

			ptv.Columns = colCnt;
			ptv.InvalidatePreview();
		}

		/// <summary>
		/// mouse
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void ptv_MouseMove(object sender, MouseEventArgs e)
		{
			// Middle-button drag pans the preview through its non-public scrollPosition field and
			// SetScrollPosition method. The delta is subtracted so the content follows the cursor.
			if (e.Button == MouseButtons.Middle)
			{
				int deltaX = e.X - lastPoint.X;
				int deltaY = e.Y - lastPoint.Y;

				Type previewType = typeof(PrintPreviewControl);
				System.Reflection.FieldInfo pointField = previewType.GetField("scrollPosition", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.ExactBinding);
				System.Reflection.MethodInfo methodInfo = previewType.GetMethod("SetScrollPosition", System.Reflection.BindingFlags.NonPublic |
                                                                                                        System.Reflection.BindingFlags.Instance |
                                                                                                        System.Reflection.BindingFlags.ExactBinding);

				Point scrollPoint = (Point)pointField.GetValue(ptv);
				scrollPoint.X -= deltaX;
				scrollPoint.Y -= deltaY;
				methodInfo.Invoke(ptv, new object[] { scrollPoint });
				lastPoint = e.Location;
			}
		}

		private void panel2_MouseEnter(object sender, EventArgs e)
		{
			// Focus lets the preview receive the MouseWheel events handled in ptv_MouseWheel.
			ptv.Focus();
		}

		private void ptv_MouseDown(object sender, MouseEventArgs e)
		{
			// Sets the start point, so the first drag delta is measured from the press.
			lastPoint = e.Location;
		}
	}
}
