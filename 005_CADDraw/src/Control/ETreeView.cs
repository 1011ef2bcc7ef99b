/*
 * Hosts a property grid bound to EMenu.Current, plus buttons and a context menu that drive AutoCAD
 * rebar drawing, editing and quantity export. The button and menu handlers do no drawing
 * themselves. They set static fields (changeOption, ExportSort, DBwz, JTWG, JTType, ZG) and queue
 * a command string with SendStringToExecute, and the matching CommandMethod then reads those
 * fields. The context menu's Opening handler captures the selected grid item and its value, so the
 * menu actions depend on it having run first. Most commands repeat after a successful pass, by
 * recursion or by re-queuing, until a prompt is cancelled; sendm instead groups tagged entities by
 * XData type code and passes the merged rows to Tools.ToEJTable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

using CADDraw.Attributes;
using CADDraw.DrawRule;
using CADDraw.Forms;
using CADDraw.Shape;
using CADDraw.Tool;

using Autodesk.AutoCAD.Colors;

using static CADDraw.Tool.Tools;

namespace CADDraw.Control {
	#region//属性编辑器
	public class ETreeView : System.Windows.Forms.UserControl {
		#region//常量
		/// <summary>
		/// 修改桥梁编号类型（1：按选中的进行修改；2：按选中的id系列进行修改）
		/// </summary>
		public static int changeOption = 0;
		public static int recOption = 0;
		/// <summary>
		/// Type text captured when the context menu opens: the 部位 item's value, or the left or
		/// right segment type. XGDBWG and ModifyDBJT write it into the shapes they edit.
		/// </summary>
		public static string JTWG = "";
		/// <summary>
		/// Segment name used as the name argument of ModifyDbName. It is set when 梁段名称 or 桥梁左端名称 is
		/// edited, or when the menu opens on a 桥梁段名称 item.
		/// </summary>
		public static string DBwz = "";
		/// <summary>
		/// Segment type used by ModifyJTtype. It is filled by editing 段桥梁类型 or by opening the menu
		/// on a 桥梁类型 item.
		/// </summary>
		public static string JTType = "";
		/// <summary>
		/// Rebar spec captured from the 钢筋规格 grid item when the menu opens; ModifySteelZG applies
		/// it to each selected shape.
		/// </summary>
		public static string ZG = "";
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Button btnCopy;
		private System.Windows.Forms.Button btnSpef;
		/// <summary>
		/// Single modeless window, recreated only when it is null or disposed, so repeated clicks
		/// bring back the same form instead of opening another.
		/// </summary>
		private DrawGuJin gjForm = null;
		public static string GuJinInfo = "";
		private LaGouForm lgForm = null;
		/// <summary>
		/// Spacing last entered in CopyMove, offered as the default on the next run; being static,
		/// it carries over between runs in the session.
		/// </summary>
		private static double copySpacing = 200d;
		/// <summary>
		/// 导出排序选项
		/// </summary>
		public static string ExportSort = "";
		/// <summary>
		/// Edits EMenu.Current. Reassigning SelectedObject is how this class refreshes the grid
		/// after code changes a value.
		/// </summary>
		internal PropertyGrid propertyGrid1;
		private System.Windows.Forms.Button btnDraw_Rect;
		private System.Windows.Forms.Button btnSpolyg;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem ytoolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ztoolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem xtoolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ctoolStripMenuItem;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.ToolStripMenuItem uToolStripMenuItem;
		private System.Windows.Forms.Button btnExport;
		private System.Windows.Forms.Button btnDelZG;
		private System.Windows.Forms.ToolStripMenuItem rToolStripMenuItem;
		private System.Windows.Forms.Button btnLoad;
		private System.Windows.Forms.ToolStripMenuItem fToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mToolStripMenuItem;
		private System.Windows.Forms.Button btnSplDraw;
		private System.Windows.Forms.ToolStripMenuItem iToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
		/// <summary>
		/// Grid item selected when the context menu last opened. The restore and delete handlers
		/// read its Label, so they only work after itemOption has stored it.
		/// </summary>
		public static GridItem gridItem = null;
		/// <summary>
		/// String form of the selected item's value at menu opening; toolStripMenuItem4 removes
		/// exactly this string from the matching list.
		/// </summary>
		public static string ItemValue = "";
		#endregion
		/// <summary>
		/// Owns the image list, context menu and tooltip, so Dispose releases them together.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region//初始化

		/// <summary>
		/// Only builds the controls; the grid is bound to EMenu.Current later, in ETreeView_Load.
		/// </summary>
		public ETreeView() {
			InitializeComponent();
		}

		/// <summary>
		/// Releases everything owned by components when called from code, then lets the base
		/// control clean up.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the grid fills the top and the buttons are anchored bottom-left. The
		/// order of contextMenuStrip1.Items is load-bearing, because itemOption shows or hides
		/// items by index: 0 z, 1 y, 2 x, 3 i, 4 m, 5 r, 6 u, 7 c, 8 toolStripMenuItem3, 9
		/// toolStripMenuItem4, 10 f. The 编号重置 item is wired to MouseDown rather than Click, so its
		/// handler can tell the right button from the left.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.btnSpef = new System.Windows.Forms.Button();
			this.btnSpolyg = new System.Windows.Forms.Button();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ztoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ytoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.xtoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.iToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.rToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.uToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ctoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
			this.fToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.btnSplDraw = new System.Windows.Forms.Button();
			this.btnCopy = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.btnExport = new System.Windows.Forms.Button();
			this.btnDraw_Rect = new System.Windows.Forms.Button();
			this.btnLoad = new System.Windows.Forms.Button();
			this.btnDelZG = new System.Windows.Forms.Button();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// btnSpef
			// 
			this.btnSpef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnSpef.Location = new System.Drawing.Point(69, 416);
			this.btnSpef.Name = "btnSpef";
			this.btnSpef.Size = new System.Drawing.Size(78, 25);
			this.btnSpef.TabIndex = 2;
			this.btnSpef.Text = "绘制钢筋";
			this.toolTip1.SetToolTip(this.btnSpef, "绘制钢筋");
			this.btnSpef.UseVisualStyleBackColor = true;
			this.btnSpef.Click += new System.EventHandler(this.btnSDraw_Click);
			// 
			// btnSpolyg
			// 
			this.btnSpolyg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnSpolyg.Location = new System.Drawing.Point(152, 416);
			this.btnSpolyg.Name = "btnSpolyg";
			this.btnSpolyg.Size = new System.Drawing.Size(78, 25);
			this.btnSpolyg.TabIndex = 3;
			this.btnSpolyg.Text = "多段线";
			this.btnSpolyg.UseVisualStyleBackColor = true;
			this.btnSpolyg.Click += new System.EventHandler(this.btnDraw_Rect_Click8);
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.propertyGrid1.CommandsDisabledLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
			this.propertyGrid1.ContextMenuStrip = this.contextMenuStrip1;
			this.propertyGrid1.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Categorized;
			this.propertyGrid1.Size = new System.Drawing.Size(284, 408);
			this.propertyGrid1.TabIndex = 7;
			this.propertyGrid1.ToolbarVisible = false;
			this.propertyGrid1.UseCompatibleTextRendering = true;
			this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.ztoolStripMenuItem,
			this.ytoolStripMenuItem,
			this.xtoolStripMenuItem,
			this.iToolStripMenuItem,
			this.mToolStripMenuItem,
			this.rToolStripMenuItem,
			this.uToolStripMenuItem,
			this.ctoolStripMenuItem,
			this.toolStripMenuItem3,
			this.toolStripMenuItem4,
			this.fToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(173, 246);
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
			// 
			// ztoolStripMenuItem
			// 
			this.ztoolStripMenuItem.Name = "ztoolStripMenuItem";
			this.ztoolStripMenuItem.Size = new System.Drawing.Size(172, 22);
			this.ztoolStripMenuItem.Text = "修改相同桥梁名称";
			this.ztoolStripMenuItem.Click += new System.EventHandler(this.ztoolStripMenuItem_Click);
			// 
			// ytoolStripMenuItem
			// 
			this.ytoolStripMenuItem.Name = "ytoolStripMenuItem";
			this.ytoolStripMenuItem.Size = new System.Drawing.Size(172, 22);
			this.ytoolStripMenuItem.Text = "修改左右桥梁名称";
			this.ytoolStripMenuItem.Click += new System.EventHandler(this.ytoolStripMenuItem_Click);
			// 
			// xtoolStripMenuItem
			// 
			this.xtoolStripMenuItem.Name = "xtoolStripMenuItem";
			this.xtoolStripMenuItem.Size = new System.Drawing.Size(172, 22);
			this.xtoolStripMenuItem.Text = "修改桥梁类型";
			this.xtoolStripMenuItem.Click += new System.EventHandler(this.xtoolStripMenuItem_Click);
			// 
			// iToolStripMenuItem
			// 
			this.iToolStripMenuItem.Name = "iToolStripMenuItem";
			this.iToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
			this.iToolStripMenuItem.Text = "标注方式清零";
			this.iToolStripMenuItem.Click += new System.EventHandler(this.iToolStripMenuItem_Click);
			// 
			// mToolStripMenuItem
			// 
			this.mToolStripMenuItem.Name = "mToolStripMenuItem";
			this.mToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
			this.mToolStripMenuItem.Text = "修改钢筋规格";
			this.mToolStripMenuItem.Click += new System.EventHandler(this.btnModifyZG_Click);
			// 
			// rToolStripMenuItem
			// 
			this.rToolStripMenuItem.Name = "rToolStripMenuItem";
			this.rToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
			this.rToolStripMenuItem.Text = "计算点数";
			this.rToolStripMenuItem.Click += new System.EventHandler(this.btnPointCount_Click);
			// 
			// uToolStripMenuItem
			// 
			this.uToolStripMenuItem.Name = "uToolStripMenuItem";
			this.uToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
			this.uToolStripMenuItem.Text = "修改相同梁段类型";
			this.uToolStripMenuItem.Click += new System.EventHandler(this.uToolStripMenuItem_Click);
			// 
			// ctoolStripMenuItem
			// 
			this.ctoolStripMenuItem.Name = "ctoolStripMenuItem";
			this.ctoolStripMenuItem.Size = new System.Drawing.Size(172, 22);
			this.ctoolStripMenuItem.Text = "修改梁段类型";
			this.ctoolStripMenuItem.Click += new System.EventHandler(this.ctoolStripMenuItem_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(172, 22);
			this.toolStripMenuItem3.Text = "恢复默认列表";
			this.toolStripMenuItem3.Click += new System.EventHandler(this.toolStripMenuItem3_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(172, 22);
			this.toolStripMenuItem4.Text = "删除当前项";
			this.toolStripMenuItem4.Click += new System.EventHandler(this.toolStripMenuItem4_Click);
			// 
			// fToolStripMenuItem
			// 
			this.fToolStripMenuItem.Name = "fToolStripMenuItem";
			this.fToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
			this.fToolStripMenuItem.Text = "编号重置";
			this.fToolStripMenuItem.MouseDown += new System.Windows.Forms.MouseEventHandler(this.propertyGrid1_MouseDown);
			// 
			// btnSplDraw
			// 
			this.btnSplDraw.AllowDrop = true;
			this.btnSplDraw.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnSplDraw.Location = new System.Drawing.Point(69, 447);
			this.btnSplDraw.Name = "btnSplDraw";
			this.btnSplDraw.Size = new System.Drawing.Size(78, 25);
			this.btnSplDraw.TabIndex = 11;
			this.btnSplDraw.Text = "曲线钢筋";
			this.toolTip1.SetToolTip(this.btnSplDraw, "曲线绘制钢筋");
			this.btnSplDraw.UseVisualStyleBackColor = true;
			this.btnSplDraw.Click += new System.EventHandler(this.btnSplDraw_Click);
			// 
			// btnCopy
			// 
			this.btnCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnCopy.Location = new System.Drawing.Point(152, 447);
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new System.Drawing.Size(78, 25);
			this.btnCopy.TabIndex = 13;
			this.btnCopy.Text = "布置钢筋";
			this.toolTip1.SetToolTip(this.btnCopy, "布置钢筋");
			this.btnCopy.UseVisualStyleBackColor = true;
			this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
			// 
			// btnExport
			// 
			this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnExport.Image = global::CADDraw.Properties.Resources.ExportTable;
			this.btnExport.Location = new System.Drawing.Point(22, 413);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(30, 30);
			this.btnExport.TabIndex = 19;
			this.toolTip1.SetToolTip(this.btnExport, "导出钢筋数量表");
			this.btnExport.UseVisualStyleBackColor = true;
			this.btnExport.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnExport_MouseDown);
			// 
			// btnDraw_Rect
			// 
			this.btnDraw_Rect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnDraw_Rect.Location = new System.Drawing.Point(3, 447);
			this.btnDraw_Rect.Name = "btnDraw_Rect";
			this.btnDraw_Rect.Size = new System.Drawing.Size(62, 25);
			this.btnDraw_Rect.TabIndex = 21;
			this.btnDraw_Rect.Text = "配置表";
			this.toolTip1.SetToolTip(this.btnDraw_Rect, "绘制钢筋配置表");
			this.btnDraw_Rect.UseVisualStyleBackColor = true;
			this.btnDraw_Rect.Click += new System.EventHandler(this.btnDraw_Rect_Click);
			// 
			// btnLoad
			// 
			this.btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnLoad.Location = new System.Drawing.Point(3, 478);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(62, 25);
			this.btnLoad.TabIndex = 22;
			this.btnLoad.Text = "拉钩";
			this.toolTip1.SetToolTip(this.btnLoad, "预埋拉钩尺寸线");
			this.btnLoad.UseVisualStyleBackColor = true;
			this.btnLoad.Click += new System.EventHandler(this.btnLaGouCC_Click);
			// 
			// btnDelZG
			// 
			this.btnDelZG.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnDelZG.Location = new System.Drawing.Point(233, 447);
			this.btnDelZG.Name = "btnDelZG";
			this.btnDelZG.Size = new System.Drawing.Size(62, 25);
			this.btnDelZG.TabIndex = 20;
			this.btnDelZG.Text = "板件图";
			this.btnDelZG.UseVisualStyleBackColor = true;
			this.btnDelZG.Visible = false;
			this.btnDelZG.Click += new System.EventHandler(this.toolStripAutoBJT_Click);
			// 
			// ETreeView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.btnLoad);
			this.Controls.Add(this.btnDraw_Rect);
			this.Controls.Add(this.btnDelZG);
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.btnCopy);
			this.Controls.Add(this.btnSplDraw);
			this.Controls.Add(this.propertyGrid1);
			this.Controls.Add(this.btnSpolyg);
			this.Controls.Add(this.btnSpef);
			this.Name = "ETreeView";
			this.Size = new System.Drawing.Size(284, 514);
			this.Load += new System.EventHandler(this.ETreeView_Load);
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#region//属性编辑器

		/// <summary>
		/// Calls the change handler with null arguments, which skips the edit branch and only
		/// rebinds the grid.
		/// </summary>
		private void ETreeView_Load(object sender,EventArgs e) {
			propertyGrid1.SelectedObject = EMenu.Current;
			propertyGrid1_PropertyValueChanged(null ,null );
		}
		/// <summary>
		/// Assigning the same object again makes the grid re-read every property. Other code calls
		/// this after changing EMenu.Current outside the grid.
		/// </summary>
		public void Set_Select() {
			propertyGrid1.SelectedObject = EMenu.Current;
		}
		/// <summary>
		/// Copies selected edited values into statics or onto EMenu.Current, then rebinds so the
		/// grid shows any derived change. When e is null (from Load) only the rebind runs.
		/// </summary>
		private void propertyGrid1_PropertyValueChanged(object s,PropertyValueChangedEventArgs e) {
			if(propertyGrid1.SelectedObject != null) {
				if(e != null) {
					// Matches on the property's Name against the Chinese property names below, not
					// on its display label.
					string str = e.ChangedItem.PropertyDescriptor.Name;
					string value = e.ChangedItem.Value.ToString();
					if(str.Contains("图纸幅面") && System.Text.RegularExpressions.Regex.IsMatch(value ,@"-?")) {
						// Keeps the first run of non-digits followed by the first run of digits.
						// For example 'A3-横' gives 'A' + '3' = 'A3'.
						value = System.Text.RegularExpressions.Regex.Match(value,@"\D+").Value + System.Text.RegularExpressions.Regex.Match(value,@"\d+").Value;
					}
					if(str == "梁段名称" || str == "桥梁左端名称") {
						DBwz = value;
						// A left-end name longer than five characters switches the left segment
						// type to T型桥梁段, unless that type is already 一字形桥梁段.
						if(str == "桥梁左端名称" && value.Length > 5 && EMenu.Current.LDbJT != "一字形桥梁段") {
							EMenu.Current.LDbJT = "T型桥梁段";
						}
						if(str == "桥梁右端名称" && value.Length > 5 && EMenu.Current.RDbJT != "一字形桥梁段") {
							EMenu.Current.RDbJT = "T型桥梁段";
						}
					}
					else if(str == "桥梁左段名称") {
						// The left and right segment types are stored straight onto the shared
						// menu object, where the other commands read them.
						EMenu.Current.LDbJT = value;
					}
					else if(str == "桥梁右段名称") {
						EMenu.Current.RDbJT = value;
					}
					else if(str == "段桥梁类型") {
						// Kept in JTType for ModifyJTtype and also handed to ToolCenter.SetJtcd.
						JTType = value;
						ToolCenter.SetJtcd(value);
					}
				}
				// Rebinding here makes values changed above, such as LDbJT, appear in the grid.
				propertyGrid1.SelectedObject = EMenu.Current;
			}
		}
		#endregion
		
		#region//功能按钮
		/// <summary>
		/// 画板件配筋图
		/// </summary>
		private void toolStripAutoBJT_Click(object sender,EventArgs e) {
			// The trailing space acts as Enter on the AutoCAD command line, so the command starts
			// immediately.
			WorkingDocument.SendStringToExecute("autodrawbjt ",false,false,false);
		}
		/// <summary>
		/// 绘制钢筋配置表
		/// </summary>
		private void btnDraw_Rect_Click(object sender,System.EventArgs e) {
			// Opens the form as an owned, modeless window the first time; later clicks only
			// activate the existing one.
			if(gjForm == null || gjForm.IsDisposed) {
				gjForm = new DrawGuJin();
				gjForm.ShowInTaskbar = false;
				gjForm.Show(this);
			} else {
				gjForm.Activate();
			}
		}
		/// <summary>
		/// 预埋拉钩尺寸线
		/// </summary>
		private void btnLaGouCC_Click(object sender,System.EventArgs e) {
			// Same reuse pattern as gjForm, but for the LaGouForm window.
			if(lgForm == null || lgForm.IsDisposed) {
				lgForm = new LaGouForm();
				lgForm.ShowInTaskbar = false;
				lgForm.Show(this);
			} else {
				lgForm.Activate();
			}
		}
		/// <summary>
		/// 绘制钢筋
		/// </summary>
		private void btnSDraw_Click(object sender,System.EventArgs e) {
			// The drawing itself happens in the SDraw command (StartDraw), which this handler only
			// queues.
			WorkingDocument.SendStringToExecute("sdraw ",false,false,false);
		}
		//绘制钢筋
		[CommandMethod("SDraw")]
		public void StartDraw() {
			// Parses the current spec-and-spacing text. A zj1 of 0 means no bar size was
			// recognised, so the command stops with a message.
			GangJinS _GJS = new GangJinS(EMenu.Current.Ggjj);
			if(_GJS.zj1 == 0) {
				System.Windows.Forms.MessageBox.Show("无此钢筋规格!");
				return;
			}
			// AllowNone lets the user press Enter without a point. That gives a non-OK status and
			// ends the draw-repeat cycle.
			PromptPointOptions jigPrPo1 = new PromptPointOptions(PtInfo.FirstPoint+"\n或者");
			jigPrPo1.AllowNone = true;
			PromptPointResult ptres1 = WorkingEditor.GetPoint(jigPrPo1);
			if(ptres1.Status != PromptStatus.OK) {
				return;
			}
			// The jig drags a bar from the first point; its Value supplies the end point used
			// below.
			SteelShape_Jig MyEntityJig = new SteelShape_Jig(ptres1.Value);
			if(WorkingEditor.Drag(MyEntityJig).Status != PromptStatus.OK) {
				return;
			}
			if(EMenu.Current.yccds.Count > 0) {
				EMenu.Current.yccds.Clear();
			}
			SteelShape ssp = new SteelShape(ptres1.Value,MyEntityJig.Value);
			// A distribution range is asked for only when Ggjj is non-empty and its first
			// character is a lowercase letter, a digit or a CJK ideograph, because the regex
			// matches any other character. '18@200' starts with '1' and so asks for a range; text
			// starting with an uppercase letter or a symbol skips it and leaves SL unset here.
			if(EMenu.Current.Ggjj != "" && !(new Regex(@"[^a-z0-9\u4e00-\u9fa5]")).IsMatch(EMenu.Current.Ggjj.Substring(0,1))) {
				LineSegment2d acln = Tools.GetBJFW_point(PtInfo.BJFW_PickFirst,PtInfo.BJFW_PickNext);
				// A zero-length range ends the command before the shape is added and before sdraw
				// is queued again.
				if(acln.Length == 0) {
					return;
				}
				ssp.SetBjfw(Tools.Pt2D3D(acln.StartPoint),Tools.Pt2D3D(acln.EndPoint));
				// SL becomes the bar count that Tools.GetQuantity derives from the range length,
				// the spacing jj1 and QBJ.
				ssp.SL = Tools.GetQuantity((ssp.Bjfw_s - ssp.Bjfw_e).Length,_GJS.jj1,EMenu.Current.QBJ);
			}
			// XData is filled on the shape before the entity is produced and added to the drawing.
			ssp.SetXData();
			Transaction _Trans = Tools.WorkingTransaction();
			// AddEntity runs inside try, and the transaction is disposed in finally, so a failure
			// leaves nothing committed.
			try {
				Tools.AddEntity(_Trans,ssp.GetLine(true),AutoDraw.LayerName);
				_Trans.Commit();
			}finally {
				_Trans.Dispose();
			}
			// Increments the current number only after a successful add.
			ChangeCurrentBianHao();
			// Queues sdraw again for the next bar; cancelling any earlier prompt returns first and
			// breaks the cycle.
			btnSDraw_Click(this,new EventArgs());
		}
		/// <summary>
		/// 绘制钢筋(矩形框)
		/// </summary>
		private void btnDraw_Rect_Click8(object sender,System.EventArgs e) {
			WorkingDocument.SendStringToExecute("spolyg ",false,false,false);
		}
		/// <summary>
		/// 多段线绘制钢筋
		/// </summary>
		[CommandMethod("Spolyg")]
		public void Spolyg() {
			// Same Enter-to-finish prompt as StartDraw, but it starts a polyline jig.
			PromptPointOptions jigPrPo1 = new PromptPointOptions(PtInfo.PtFirst+" \n或者");
			jigPrPo1.AllowNone = true;
			PromptPointResult ptres1 = WorkingEditor.GetPoint(jigPrPo1);
			if(ptres1.Status != PromptStatus.OK) {
				return;
			}

			PolyLine_jig MyPolylineJig = new PolyLine_jig(ptres1.Value);
			bool flag = true;
			// Each Drag that returns OK appends the tracked point with a zero bulge. A keyword
			// while isArcSeg is set turns the last segment into an arc through SetBulge. The loop
			// ends only when the jig sets isUndoing.
			while(flag) {
				PromptResult _edres = WorkingEditor.Drag(MyPolylineJig);
				if(_edres.Status == PromptStatus.OK) {
					MyPolylineJig.Pts.Add(MyPolylineJig.TemPoint);
					MyPolylineJig.Bugles.Add(0d);
				}
				if(_edres.Status == PromptStatus.Keyword && MyPolylineJig.isArcSeg) {
					MyPolylineJig.SetBulge();
				}
				if(MyPolylineJig.isUndoing) {
					flag = false;
				}
			}
			// Drops the last collected point and appends one more zero bulge before the shape is
			// built.
			MyPolylineJig.Pts.RemoveAt(MyPolylineJig.Pts.Count-1);
			MyPolylineJig.Bugles.Add(0);
			// With fewer than two points nothing is drawn and spolyg is not queued again.
			if(MyPolylineJig.Pts.Count > 1) {
				PolyLineShape polshape1 = new PolyLineShape(MyPolylineJig.Pts,MyPolylineJig.Bugles);
				// Same first-character rule for asking a distribution range as in StartDraw. Here
				// the spacing comes from the shape's own JbZj.
				if(EMenu.Current.Ggjj != "" && !(new Regex(@"[^a-z0-9\u4e00-\u9fa5]")).IsMatch(EMenu.Current.Ggjj.Substring(0,1))) {
					LineSegment2d acln = Tools.GetBJFW_point(PtInfo.BJFW_PickFirst,PtInfo.BJFW_PickNext);
					if(acln.Length == 0) {
						return;
					}
					polshape1.SetBjfw(Tools.Pt2D3D(acln.StartPoint),Tools.Pt2D3D(acln.EndPoint));
					polshape1.SL = Tools.GetQuantity((polshape1.Bjfw_s - polshape1.Bjfw_e).Length,polshape1.JbZj.jj1,EMenu.Current.QBJ);
				}
				polshape1.ApplyMenuSettings(false);
				Transaction _trans = Tools.WorkingTransaction();
				try {
					Tools.AddEntity(_trans,polshape1.getEntity(true),AutoDraw.LayerName);
					_trans.Commit();
				}finally {
					_trans.Dispose();
				}
				ChangeCurrentBianHao();
				// Queues spolyg again so the next polyline can be drawn.
				WorkingDocument.SendStringToExecute("spolyg ",false,false,false);
			}
		}

		private void btnSplDraw_Click(object sender,EventArgs e) {
			WorkingDocument.SendStringToExecute("SplDraw ",false,false,false);
		}
		/// <summary>
		/// 分段添加钢筋
		/// </summary>
		[CommandMethod("LineToGJ")]
		public void LineToGJ() {
			// An OR group in the filter accepts only LWPOLYLINE, LINE and ARC entities.
			TypedValue[] tps = new TypedValue[] {
				new TypedValue((int)DxfCode.Operator,"<or"),
				new TypedValue((int)DxfCode.Start,"LWPOLYLINE"),new TypedValue((int)DxfCode.Start,"LINE"),new TypedValue((int)DxfCode.Start,"ARC"),
				new TypedValue((int)DxfCode.Operator,"or>")
			};
			SelectionFilter sf = new SelectionFilter(tps);
			PromptSelectionResult sr = WorkingEditor.GetSelection(sf);
			if(sr.Status == PromptStatus.OK) {
				// Locks the active document so objects can be erased and added from this command.
				Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;//获取当前活动文档
				DocumentLock loc = doc.LockDocument();//锁定当前文档
				Transaction tran = Tools.WorkingTransaction();
				try {
					SelectionSet ss = sr.Value;//获取选择集
					List<GJLine> lins = new List<GJLine>();
					List<Arc> jingXian = new List<Arc>();
					int i = 0;
					for(;i<ss.Count;++i) {
						// Objects are opened for read first and upgraded only when they are erased
						// below.
						DBObject dbl = tran.GetObject(ss[i].ObjectId ,OpenMode.ForRead);//打开当前对象
						if(dbl.XData != null) {
							TypedValue[] _xd = dbl.XData.AsArray();
							// Skips objects already tagged by this app with a type code from 1 to
							// 19 other than 5. Untagged objects and code 5 fall through and are
							// converted. Only the first XData entry's application name is checked.
							if(_xd != null && (string)_xd[0].Value == AutoDraw.AppName && _xd.Length>1 && (short)_xd[1].Value != 5 && (short)_xd[1].Value > 0 && (short)_xd[1].Value<20) { continue; }
						}
						bool isAddXd = false;

						if(dbl is Line) {
							// Copies the geometry into a new Line that is not in the database, so
							// the grouping below does not touch the source object.
							Line lin = new Line(((Line)dbl).StartPoint,((Line)dbl).EndPoint);
							GJLine cggj = new GJLine(lin);
							// A line joins the group when the group is empty, when its kcLine
							// equals the first line's, or when its Gg length is within 1 of the
							// first line's. Otherwise it is neither grouped nor erased.
							if(lins.Count == 0 || cggj.kcLine == lins[0].kcLine || Math.Abs(cggj.Gg.Length - lins[0].Gg.Length)<1) {
								lins.Add(cggj);
								isAddXd = true;
							}
						}
						else if (dbl is Arc ar) {
							jingXian.Add(ar);
							isAddXd = true;
						}
						else if(dbl is Polyline) {
							// A two-vertex straight polyline is handled like a line, but it joins
							// the group only on a matching kcLine, without the length tolerance.
							if(((Polyline)dbl).NumberOfVertices == 2 && ((Polyline)dbl).GetBulgeAt(0) == 0) {
								GJLine cggj = new GJLine(new Line(((Polyline)dbl).GetPoint3dAt(0),((Polyline)dbl).GetPoint3dAt(1)));
								if(lins.Count == 0 || cggj.kcLine == lins[0].kcLine) {
									lins.Add(cggj);
									isAddXd = true;
								}
							}
							else {
                                Point3dCollection p3s = new Point3dCollection();
								List<double> bs = new List<double>();
								// Any other polyline keeps all its vertices and bulges and is
								// added at once as its own PolyLineShape.
								for(int j = 0;j<((Polyline)dbl).NumberOfVertices;j++) {
									p3s.Add(((Polyline)dbl).GetPoint3dAt(j));
									bs.Add(((Polyline)dbl).GetBulgeAt(j));
								}
								PolyLineShape pLShape = new PolyLineShape(p3s,bs);
								pLShape.ApplyMenuSettings(false);
								Tools.AddEntity(tran,pLShape.getEntity(true),AutoDraw.LayerName);
								isAddXd = true;
							}
						}

						// When IsDel is 是, every source object that was consumed above is erased.
						if(EMenu.Current.IsDel == isDel.是 & isAddXd) {
							dbl.UpgradeOpen();
							dbl.Erase();
						}
					}
					// Arcs win: if any arc was selected, the collected lines are ignored. The arcs
					// are sorted by length, and the middle one, at index ck/2, supplies the bulge.
					if(jingXian.Count > 0) {
						List<Arc> arcs = jingXian.OrderBy(a =>a.Length).ToList();
						int ck = arcs.Count;

						Arc jingxian = arcs[ck / 2];
						Point3dCollection p3s = new Point3dCollection();
						// For an even count above 1, the endpoints are midpoints between the
						// shortest and longest arcs' ends. For example, with 4 arcs the ends come
						// from arcs[0] and arcs[3], and the bulge from arcs[2].
						if(ck>1 && ck%2==0) {
							p3s.Add(Tools.MidPoint(arcs[0].StartPoint,arcs[ck-1].StartPoint));
							p3s.Add(Tools.MidPoint(arcs[0].EndPoint,arcs[ck-1].EndPoint));
						}
						else {
							p3s.Add(jingxian.StartPoint);
							p3s.Add(jingxian.EndPoint);
						}
						List<double> bs = new List<double>();
						// The polyline bulge is tan(included angle / 4); a 180° arc gives tan(45°)
						// = 1. The second bulge, 0, belongs to the end vertex.
						bs.Add(Math.Tan(jingxian.TotalAngle / 4));
						bs.Add(0);

						PolyLineShape pLShape = new PolyLineShape(p3s,bs);
						pLShape.ApplyMenuSettings(false);
						if(jingXian.Count>1) {
							// Half the difference between Tools.ceiling(…,5) of the longest and
							// the shortest arc, using integer division; a difference of 195 gives
							// 97.
							pLShape.SetSuoChi(new List<int> { (Tools.ceiling(arcs[ck - 1].Length,5) - Tools.ceiling(arcs[0].Length,5)) / 2 });
						}
						// The quantity is the number of arcs selected.
						pLShape.SL = ck;
						Tools.AddEntity(tran,pLShape.getEntity(true),AutoDraw.LayerName);
					}
					else if(lins.Count > 0) {
						bool isEqual=false;
						// isEqual ends true only if every adjacent pair has Gg lengths within 1
						// and different directions. A single line never enters the loop, so it
						// stays false.
						for(i=0;i<lins.Count-1 ;i++) {
							if(Math.Abs(lins[i].Gg.Length - lins[i+1].Gg.Length) < 1 && lins[i].Gg.Direction != lins[i+1].Gg.Direction) {
								isEqual = true;
							}
							else {
								isEqual = false; break;
							}
						}
						GangJinS gjs = new GangJinS(EMenu.Current.Ggjj);
						if(isEqual) {
							// Equal lines become one SteelShape built from the first, with SL set
							// to the line count.
							SteelShape sshp = new SteelShape(lins[0].Gg);
							sshp.SL = lins.Count;
							sshp.SetXData();
							Tools.AddEntity(tran,sshp.GetLine(true),AutoDraw.LayerName);
						}
						else {
							// Otherwise ToSteelShapes builds shapes from all the lines with '直'
							// and 2.5 times the spacing; jj1 200 gives 500.
							List<SteelShape> sssp = lins[0].ToSteelShapes(lins,"直",null,gjs.jj1*2.5);
							for(i = 0;i<sssp.Count;i++) {
								Tools.AddEntity(tran,sssp[i].GetLine(true),AutoDraw.LayerName);
							}
						}
					}
					tran.Commit();
					// The number advances only after the commit succeeds.
					ChangeCurrentBianHao();
				}finally {
					tran.Dispose();
				}
				// Recursion asks for the next selection; a non-OK selection ends it.
				LineToGJ();
			}
		}
		/// <summary>
		/// 布置钢筋
		/// </summary>
		private void btnCopy_Click(object sender,System.EventArgs e) {
			// string.Format without arguments just yields "autobz \n", which queues the autobz
			// command.
			string eds = string.Format("autobz" +
				" \n");
			WorkingDocument.SendStringToExecute(eds,false,false,false);
		}
		/// <summary>
		/// 复制/移动钢筋
		/// </summary>
		[CommandMethod("CopyMove")]
		public void CopyMove() {
			// Offsets a picked line, polyline or arc repeatedly at a fixed spacing toward the side
			// the user picks, up to the picked distance.
			PromptEntityResult acse1 = WorkingEditor.GetEntity("\n选择一根钢筋线");
			if(acse1.Status == PromptStatus.OK) {
				// The lock is disposed by hand on every early return and once more after the
				// transaction block.
				DocumentLock doc_Lock = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.LockDocument();
				Transaction _Trans = Tools.WorkingTransaction();
				try {
					Entity _E = _Trans.GetObject(acse1.ObjectId,OpenMode.ForRead) as Entity;
					if(_E is Line || _E is Arc || _E is Polyline) {
						PromptDoubleOptions jigPrD = new PromptDoubleOptions("\n输入间距(mm):");
						// The previous spacing is offered as the default, so pressing Enter reuses
						// it.
						jigPrD.DefaultValue = copySpacing;
						PromptDoubleResult doubleRes = WorkingEditor.GetDouble(jigPrD);
						if(doubleRes.Status == PromptStatus.OK) {
							copySpacing = doubleRes.Value;
							if(_E is Line) {
								Line lin = _E as Line;
								PromptPointOptions jigPrted = new PromptPointOptions("\n选选择一侧: ");
								// The picked point's distance from the line is measured along the
								// unit normal, divided by the spacing and rounded up. Copies are
								// made for i = 1 to count-1. For example, 950 with spacing 200
								// gives 4.75, rounded to 5, so four copies at 200, 400, 600 and
								// 800.
								Point3d midPos = Tools.MidPoint(lin.StartPoint,lin.EndPoint);
								jigPrted.BasePoint = midPos;
								jigPrted.UseBasePoint = true;
								PromptPointResult res = WorkingEditor.GetPoint(jigPrted);
								if(res.Status != PromptStatus.OK) {
									doc_Lock.Dispose();
									return;
								}
								Vector3d side = res.Value - midPos;
								Vector3d lvec = lin.EndPoint - lin.StartPoint;
								// Turning the direction 90° about Z gives the line's normal in the
								// XY plane.
								lvec = lvec.RotateBy(Math.PI * 0.5,Vector3d.ZAxis);
								Vector3d vec1 = lvec.GetNormal();
								double dist_vec = Math.Abs(side.X * vec1.X + side.Y * vec1.Y);
								double count_decimal = dist_vec / doubleRes.Value;
								int count_int = (int)(dist_vec / doubleRes.Value);
								if(count_decimal > count_int) count_int++;
								side = side.GetNormal();
								int sig = 1;
								// sig flips when the picked side lies against the normal, so the
								// offsets head toward the picked point.
								if(vec1.X * side.X + vec1.Y * side.Y < 0) {
									sig = -sig;
								}
								//复制线到合适的位置
								for(int i=1;i<count_int;i++) {
									double d1 = doubleRes.Value * i * sig;
                                    DBObjectCollection acObjColl = lin.GetOffsetCurves(d1);
                                    // Stops as soon as an offset returns more than one curve;
                                    // otherwise its single Line is added.
                                    if(acObjColl.Count > 1) break;
									Tools.AddEntity(_Trans,acObjColl[0] as Line,AutoDraw.LayerName);
								}
							}
							else if(_E is Polyline) {
								Polyline lin = _E as Polyline;
								Point3d pickP0 = acse1.PickedPoint;
								List<Tuple<Point3d,double>> dists = new List<Tuple<Point3d,double>>();
								// Each straight segment is measured with FootAndDistance and each
								// arc segment with CircleCBDis; both give a foot point and a
								// distance from the pick.
								for(int i = 1;i<lin.NumberOfVertices;i++) {
									double bulge = lin.GetBulgeAt(i-1);
									if(bulge == 0) {
										Tuple<Point3d,double> pp = Tools.FootAndDistance(pickP0,lin.GetPoint3dAt(i-1),lin.GetPoint3dAt(i),10);
										dists.Add(pp);
									}
									else {
										Tuple<Point3d,double> pp = Tools.CircleCBDis(pickP0,lin.GetPoint3dAt(i-1),lin.GetPoint3dAt(i),bulge);
										dists.Add(pp);
									}
								}
                                Point3d foot = new Point3d();
								Tuple<Point3d,double> foot_dist = new Tuple<Point3d,double>(foot ,10000);
								int fpos = -1;
								for(int t = 0;t<dists.Count;t++) {
									// Takes the first segment whose distance equals the minimum.
									// 10000 is the marker for no segment found, as with an empty
									// list from a one-vertex polyline.
									if(dists[t].Item2 == dists.Select(u => u.Item2).Min()) {
										fpos = t;
										foot_dist = dists[t];
										break;
									}
								}
								if(foot_dist.Item2 == 10000) {
									WorkingEditor.WriteMessage("找不到选择线");
									doc_Lock.Dispose();
									return;
								}
								if(fpos > -1) {
									Point3d p0 = lin.GetPoint3dAt(fpos);
									Point3d p1 = lin.GetPoint3dAt(fpos + 1);
									double bulg = lin.GetBulgeAt(fpos);
									//直线线段
									if(bulg == 0) {
										PromptPointOptions jigPrted = new PromptPointOptions("\n选选择一侧: ");
										jigPrted.BasePoint = foot_dist.Item1;
										jigPrted.UseBasePoint = true;
										PromptPointResult res = WorkingEditor.GetPoint(jigPrted);
										if(res.Status != PromptStatus.OK) {
											doc_Lock.Dispose();
											return;
										}
										Vector3d side = res.Value - foot_dist.Item1;
										// The normal is built from the segment start to the foot
										// point. The count then follows the same round-up rule as
										// the line case.
										Vector3d lvec = foot_dist.Item1 - p0;
										lvec = lvec.RotateBy(Math.PI * 0.5,Vector3d.ZAxis);
										Vector3d vec1 = lvec.GetNormal();
										double dist_vec = Math.Abs(side.X * vec1.X + side.Y * vec1.Y);
										double count_decimal = dist_vec / doubleRes.Value;
										int count_int = (int)(dist_vec / doubleRes.Value);
										if(count_decimal > count_int) count_int++;
										side = side.GetNormal();
										int sig = 1;
										lvec = p1 - p0;
										Vector3d vec2 = lvec.GetNormal();
										// The 2D cross product of the segment direction and the
										// picked side is positive when the side lies to the left;
										// sig is then -1.
										if(vec2.X * side.Y - vec2.Y * side.X > 0) {
											sig = -sig;
										}
										//复制线到合适的位置
										for(int i=1;i<count_int;i++) {
											double d1 = doubleRes.Value * i * sig;
                                            // The whole polyline is offset, not just the nearest
                                            // segment, and the loop stops unless exactly one curve
                                            // comes back.
                                            DBObjectCollection acObjColl = lin.GetOffsetCurves(d1);
                                            if(acObjColl.Count != 1) break;
											Tools.AddEntity(_Trans,acObjColl[0] as Polyline,AutoDraw.LayerName);
										}
									}
									//弧线线段
									else {
										// Since bulge = tan(θ/4), atan gives θ/4 and sin(2·w1) =
										// sin(θ/2), so radius = (chord/2)/sin(θ/2). Bulge 1 with
										// chord 1000 gives w1 = 45°, sin 90° = 1 and r1 = 500.
										double w1= Math.Atan(bulg);
										Vector3d lvec = p1 - p0;
										double r1 = Math.Abs(lvec.Length / 2 / Math.Sin(w1*2));
										Point3d carP = Tools.MidPoint(p0,p1);
										Point3d cir_brr = Tools.GetArcCenter(p0.X,p0.Y,p1.X,p1.Y,bulg);
										PromptPointOptions jigPrted = new PromptPointOptions("\n选选择一侧: ");
										jigPrted.BasePoint = foot_dist.Item1;
										jigPrted.UseBasePoint = true;
										PromptPointResult res = WorkingEditor.GetPoint(jigPrted);
										if(res.Status != PromptStatus.OK) {
											doc_Lock.Dispose();
											return;
										}
										// The side is measured from the arc's centre. A point
										// inside the circle makes sig -1 for a positive bulge; a
										// point outside makes it -1 for a negative bulge.
										Vector3d side = res.Value - cir_brr;
										int sig = 1;
										if(side.Length < r1) {
											if(bulg > 0) {
												sig = -sig;
											}
										}
										else {
											if(bulg < 0) {
												sig = -sig;
											}
										}
										// The distance is how far the picked point lies from the
										// arc's circle; the count rounds up as in the other
										// branches.
										double dist_vec = Math.Abs(side.Length - r1);
										double count_decimal = dist_vec / doubleRes.Value;
										int count_int = (int)(dist_vec / doubleRes.Value);
										if(count_decimal > count_int) count_int++;
										//复制线到合适的位置
										for(int i=1;i<count_int;i++) {
											double d1 = doubleRes.Value * i * sig;
                                            DBObjectCollection acObjColl = lin.GetOffsetCurves(d1);
                                            // A result with more than one curve is skipped for
                                            // that step rather than ending the loop.
                                            if(acObjColl.Count == 1) {
												Tools.AddEntity(_Trans,acObjColl[0] as Polyline,AutoDraw.LayerName);
											}
										}
									}
								}
							}
							else {
								// For a plain arc the side is judged from the centre: inside the
								// radius makes sig -1.
								Arc arc = _E as Arc;
								PromptPointOptions jigPrted = new PromptPointOptions("\n选选择一侧: ");
								jigPrted.BasePoint = arc.Center;
								PromptPointResult res = WorkingEditor.GetPoint(jigPrted);
								if(res.Status != PromptStatus.OK) {
									doc_Lock.Dispose();
									return;
								}
								Vector3d side = res.Value - arc.Center;
								int sig = 1;
								if(side.Length<arc.Radius) {
									sig = -sig;
								}
								// The distance to the circle is taken positive on both sides
								// before dividing by the spacing.
								double dist_vec = side.Length - arc.Radius;
								if(sig < 0) {
									dist_vec = arc.Radius - side.Length;
								}
								double count_decimal = dist_vec / doubleRes.Value;
								int count_int = (int)(dist_vec / doubleRes.Value);
								if(count_decimal > count_int) count_int++;
								//复制线到合适的位置
								for(int i=1;i<count_int;i++) {
									double d1 = doubleRes.Value * i * sig;
                                    DBObjectCollection acObjColl = arc.GetOffsetCurves(d1);
                                    if(acObjColl.Count > 1){
										break;
									}
									Tools.AddEntity(_Trans,acObjColl[0] as Arc,AutoDraw.LayerName);
								}
							}
						}
						else {
							// Shown when the spacing prompt does not return OK.
							WorkingEditor.WriteMessage("请输入有效间距长度");
						}
					}
					// Committed even when nothing was added, such as for an unsupported entity
					// type.
					_Trans.Commit();
				}finally {
					_Trans.Dispose();
				}
				doc_Lock.Dispose();
				// After a successful pick, autobz is queued again rather than CopyMove.
				btnCopy_Click(this,new EventArgs());
			}
		}

		/// <summary>
		/// 导出钢筋数量表
		/// </summary>
		private void btnExport_MouseDown(object sender,MouseEventArgs e) {
			// The right button picks the 按定额组价 grouping and any other button picks 钢筋组合;
			// SteelExport reads this before sendm runs.
			if(e.Button == MouseButtons.Right) {
				ExportSort = "按定额组价";
			}
			else {
				ExportSort = "钢筋组合";
			}
			WorkingDocument.SendStringToExecute("sendm ",false,false,false);
		}
		/// <summary>
		/// 钢筋导出功能
		/// </summary>
		[CommandMethod("sendm")]
		public void sendm() {
			// Selects only entities carrying XData registered under this app's name.
			TypedValue[] tvs = new TypedValue[] { new TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.ExtendedDataRegAppName,AutoDraw.AppName)};
			SelectionFilter sf = new SelectionFilter(tvs);
			PromptSelectionResult sr = WorkingEditor.GetSelection(sf);
			if(sr.Status != PromptStatus.OK) {
				return;
			}
			SelectionSet ss = sr.Value;
			// An empty selection only prints a message; processing still runs and passes an empty
			// row list on.
			if(ss.Count <= 0) {
				WorkingEditor.WriteMessage("未选择到数据");
			}
			Transaction _acTrans = Tools.WorkingTransaction();
			//提取选中构件数据至列表
			try {
				ArrayList arrL = new ArrayList();
				List<SteelShape> steelLins = new List<SteelShape>();//钢筋列表
				List<SteelShape> fhSteels = new List<SteelShape>();//防护网钢筋列表
				List<PolyLineShape> polys = new List<PolyLineShape>();//轮廓线（实线,虚线）
				List<JC_ChengTai> jiChus = new List<JC_ChengTai>();//基础承台
				List<Ban_FenBuJin> fbgjs = new List<Ban_FenBuJin>();//板桥构件分布筋
				List<Ban_FenBuJin> wdgjs = new List<Ban_FenBuJin>();//板桥构件温度筋
				List<GuJin> gujins = new List<GuJin>();//钢筋定位筋
				List<LaGou> lagous = new List<LaGou>();//钢筋拉钩
				int colSum = -1;
				int i;
				for(i=0;i < ss.Count;++i) {
					// Opened for write because the export may recolor the entity below.
					Entity _Ety = _acTrans.GetObject(ss[i].ObjectId ,OpenMode.ForWrite) as Entity;
					TypedValue[] _tyVNum = _Ety.GetXDataForApplication(AutoDraw.AppName).AsArray();

					if(_tyVNum != null) {
						// Index 1 of the XData is the type code that routes the entity. Lines: 13
						// is protective mesh, 18 GuJin, and 1, 6 and 14 steel. Polylines: 17
						// outline, 19 LaGou. Blocks: 6 footing. Text: 15 and 16 distribution and
						// temperature bars.
						short _xdnu = (short)_tyVNum[1].Value;
						bool isAddXd = false;
						if(_Ety is Line _CLe && (_xdnu == 1 || _xdnu == 6 || _xdnu == 13 || _xdnu == 14 || _xdnu == 18)) {
							if(_xdnu == 13) {
								fhSteels.Add(new SteelShape(_CLe,_tyVNum));
							}
							else if (_xdnu == 18) {
								gujins.Add(new GuJin(_CLe,_tyVNum));
							}
							else {
								steelLins.Add(new SteelShape(_CLe,_tyVNum));
							}
							isAddXd = true;
						}
						else if(_Ety is Polyline _poly && (_xdnu == 17 || _xdnu == 19)) {//钢筋线.梁构件框线
							if(_xdnu == 17) {
								polys.Add(new PolyLineShape(_poly,_tyVNum));
							}
							else if (_xdnu == 19)
							{
								lagous.Add(new LaGou(_poly,_tyVNum));
							}
							isAddXd = true;
						}
						else if(_xdnu == 6 && _Ety is BlockReference _fyRF) {//基础承台
							jiChus.Add(new  JC_ChengTai(_acTrans ,_fyRF));
							isAddXd = true;
						}
						else if(_Ety is DBText _Db && (_xdnu == 15 || _xdnu == 16)) {//3.板的分布筋
							if(_xdnu == 15) {
								fbgjs.Add(new Ban_FenBuJin(_Db,_tyVNum,'分'));
							}
							else if(_xdnu == 16) {
								wdgjs.Add(new Ban_FenBuJin(_Db,_tyVNum,'温'));
							}
							isAddXd = true;
						}

						// When ExportColor is not 无, each collected entity is recolored. 循环色
						// derives one index once and applies it to all of them; any other setting
						// uses the drawing's current color.
						if(isAddXd && EMenu.Current.ExportColor != IsChangeColor.无) {//导出按照图元字体/图层字体颜色导出
							if(colSum == -1 && EMenu.Current.ExportColor == IsChangeColor.循环色) {
								BlockReference bkr = _Ety as BlockReference;
								if((_xdnu == 3 || _xdnu == 6) && bkr != null) {
									BlockTable bckTab = BlockTools.WorkingBlockTable(_acTrans);
									BlockTableRecord blockTabR = _acTrans.GetObject(bckTab[bkr.Name],OpenMode.ForWrite) as BlockTableRecord;
									foreach(ObjectId id in blockTabR) {
										// Only the block definition's first entity is read before
										// the loop breaks.
										colSum = ((_acTrans.GetObject(id,OpenMode.ForWrite) as Entity).ColorIndex)%7;
										break;
									}
								}
								else {
									colSum = ((_Ety.ColorIndex)%7);
								}
								// Maps the base index modulo 7: 4 becomes 6, 0 to 3 and 5 gain 1,
								// and 6 becomes 1. A ByLayer index of 256 gives 256 % 7 = 4, then
								// 6.
								switch(colSum) {
									case 4:
										colSum += 2; break;
									case var _ when colSum <=5 :
										colSum += 1; break;
									default:
										colSum -= 5;
										break;
								}
							}
							if(colSum > -1 && EMenu.Current.ExportColor == IsChangeColor.循环色) {
								_Ety.ColorIndex = colSum;
							}
							else {
								_Ety.Color = WorkingDocument.Database.Cecolor;
							}
						}
					}

				}
				// Protective mesh rows are appended before ordinary steel rows, and both use the
				// 钢筋 ordering.
				if(fhSteels.Count > 0) {
					SteelExport(fhSteels,arrL,"钢筋");
				}
				
				if(steelLins.Count > 0) {
					SteelExport(steelLins,arrL,"钢筋");
				}
				#region//绘制工程量轮廓线
				if(polys.Count > 0) {
					PolyExport(polys,arrL);
				}
				#endregion
				#region//基础承台
				if(jiChus.Count > 0) {
					// Each chained OrderBy re-sorts the whole list with LINQ's stable sort.
					// MarkNumber therefore becomes the primary key, and the earlier keys break
					// ties in reverse: MainBarSize, then cd_sum, then Spacing.
					jiChus =jiChus.OrderBy(a => a.Spacing).OrderBy(a =>a.cd_sum).OrderBy(a =>a.MainBarSize).OrderBy(a =>a.MarkNumber).ToList();
					bool[] isFirst = new bool[jiChus.Count];
					int ii,jj;
					for(ii = 0;ii<jiChus.Count;ii++) {
						if(!isFirst[ii]) {
							isFirst[ii] = true;
							int count=1;
							// The scan stops at the first footing that differs, so only neighbours
							// that are adjacent after sorting merge. Marks are joined with the
							// literal two characters backslash and r.
							for(jj = ii + 1;jj<jiChus.Count;jj++) {//汇总钢筋数量
								if(jiChus[ii].IsSameAs(jiChus[jj])) {
									if(!jiChus[ii].Mark.Contains(jiChus[jj].Mark)) {
										jiChus[ii].Mark += @"\r"+jiChus[jj].Mark;
									}
									count++;
									isFirst[jj] = true;
								}
								else {
									break;
								}
							}
							//同一基础内
							for (int p = 0;p<jiChus[ii].steels.Count;p++)
							{
								// Each bar of the representative footing gets a remark built from
								// its BH without 承台梁 plus JbZj.jj1. Only the first row keeps the
								// merged mark, and every row carries the group count.
								jiChus[ii].steels[p].BZ = "承台:" + jiChus[ii].steels[p].BH.Replace("承台梁","") + "\r\n\r\n单根重"+ jiChus[ii].steels[p].JbZj.jj1.ToString();//共用一个编号
								jiChus[ii].steels[p].BH = p == 0 ? jiChus[ii].Mark : ""; //只有一行显示编号
								jiChus[ii].steels[p].SameCount = count;
								jiChus[ii].steels[p].ToTable(arrL);
							}
						}
					}
				}
				#endregion
				#region//板桥梁分布筋
				if(fbgjs.Count > 0) {
					StringFBJExport(fbgjs,arrL,'分');
				}
				#endregion
				#region//板桥梁温度筋
				if(wdgjs.Count > 0) {
					StringFBJExport(wdgjs,arrL,'温');
				}
				#endregion
				#region//钢筋定位筋
				if(gujins.Count > 0) {
					foreach(GuJin gj in gujins) {
						// The first number before "-…mm" becomes bh_int, so "N3 600-800mm" gives
						// 600; with no match it is 0.
						Match mathc1 = Regex.Match(gj.BH,@"(\d+)-(\d+)mm");
						gj.bh_int = mathc1.Groups[1].Value.Length>0? Convert.ToInt32(mathc1.Groups[1].Value):0;//断面高度
					}
					// The stable chained sort makes bh_int the primary key, with ties ordered by
					// Data length descending.
					gujins = gujins.OrderByDescending(a => a.Data.Length).OrderBy(a => a.bh_int).ToList();
					i = gujins.Count;
					bool[] isFirst = new bool[i];
					for(i = 0;i<gujins.Count;i++) {
						if(!isFirst[i]) {
							isFirst[i] = true;
							// Unlike the footing pass, every later item is compared, so matches
							// merge even when they are not adjacent. Each one bumps count and is
							// marked so it is not emitted again.
							for(int j = i + 1;j<gujins.Count;j++) {
								if(gujins[i].IsSame(gujins[j])) {
									if(!gujins[i].BH.Contains(gujins[j].BH)) {
										gujins[i].BH += @"\r" + gujins[j].BH;
									}
									gujins[i].count++;
									isFirst[j] = true;
								}
							}
							gujins[i].GetEngineeringQuantity(arrL);
						}
					}
				}
				#endregion
				#region//钢筋拉钩
				if(lagous.Count > 0) {
					for(i=0;i<lagous.Count;i++) {
						Match mathc1 = Regex.Match(lagous[i].BH,@"(\d+)-(\d+)mm");
						lagous[i].SortNum = mathc1.Groups[1].Value.Length>0? Convert.ToInt32(mathc1.Groups[1].Value):0;//断面高度
						if(lagous[i].SortNum==0 && lagous[i].BH.Length>0) {
							// When BH has no number, SortNum becomes the sum of its UTF-16 bytes
							// so that equal names sort together; "A" gives 0x41 + 0x00 = 65.
							Array.ForEach(Encoding.Unicode.GetBytes(lagous[i].BH),delegate(byte a) { lagous[i].SortNum += a; });//如果找不到数字
						}
					}
					// The primary key is SortNum, then BJFS, then PJ, then zj1 descending.
					lagous = lagous.OrderByDescending(a => a.Gjs.zj1).OrderBy(a => a.PJ).OrderBy(a =>a.BJFS).OrderBy(a => a.SortNum).ToList();
					i = lagous.Count;
					bool[] isFirst = new bool[i];
					for(i = 0;i<lagous.Count;i++) {
						if(!isFirst[i]) {
							isFirst[i] = true;
							for(int j = i + 1;j<lagous.Count;j++) {
								if(lagous[i].IsSame(lagous[j])) {
									if(!lagous[i].BH.Contains(lagous[j].BH)) {
										lagous[i].BH += @"\r" + lagous[j].BH;
									}
									// Quantities of merged pull hooks are added to the first one
									// before its single row is written.
									lagous[i].SL +=  lagous[j].SL;
									isFirst[j] = true;
								}
							}
							lagous[i].ToTable(arrL);
						}
					}
				}
				#endregion
				// Rows reach the table in the order the sections above appended them.
				Tools.ToEJTable(arrL);

				// The commit keeps the color changes made during collection.
				_acTrans.Commit();
			}finally {
				_acTrans.Dispose();
			}
			// AddEh is queued after the transaction has been disposed.
			WorkingDocument.SendStringToExecute("AddEh\n",false,false,false);
		}
		/// <summary>
		/// 导出钢筋数量表
		/// </summary>
		/// <param name="steels"></param>
		/// <param name="a"></param>
		/// <param name="isCircle"></param>
		private void StringFBJExport(List<Ban_FenBuJin> steels,ArrayList a,char isCircle) {
			// With zero items nothing is written; with one, a single row is written without any
			// sorting.
			if(steels.Count<2) {
				if(steels.Count > 0) {
					steels[0].ToTable(a,isCircle);
				}
				return;
			}
			List<Ban_FenBuJin> SteelsExtor = null;
			foreach(Ban_FenBuJin s in steels) {
				// Same leading-number rule as the other exports, but without the "mm" suffix.
				Match mathc1 = Regex.Match(s.Name,@"(\d+)-(\d+)");
				s.SortNum = mathc1.Groups[1].Value.Length > 0? Convert.ToInt32(mathc1.Groups[1].Value):0;//断面高度
			}
			bool isLing = false;
			//是否是零-零，否者，先大后小,(小后大，混合的)
			if(steels[0].SortNum == 0 && steels[steels.Count-1].SortNum == 0) {
				SteelsExtor = steels.OrderByDescending(x => x.Jj).OrderByDescending(x => x.Gjs.zj1).ToList();
				isLing = true;
			}
			else {
				SteelsExtor = steels.OrderByDescending(x => x.Jj).OrderByDescending(x => x.Gjs.zj1).OrderBy(x => x.SortNum).ToList();
			}
			// isMerg decides, in the loop below, whether equal quantities are counted in SameCount
			// or simply added together.
			bool isMerg = !isLing;
			int ui;
			List<int> rl;
			if(isMerg) {
				ui = SteelsExtor[0].SortNum;
				rl = new List<int>();
				rl.Add(SteelsExtor[0].Jj);
				for(var i=1;i<SteelsExtor.Count;i++) {
					if(ui == SteelsExtor[i].SortNum) {
						if(rl.Contains(SteelsExtor[i].Jj)) {
							rl.Add(SteelsExtor[i].Jj);
						}
						if(rl.Count > 2) {
							isMerg = false;
							break;
						}
					}
					else {
						ui = SteelsExtor[i].SortNum;
						rl.Clear();
						rl.Add(SteelsExtor[i].Jj);
					}
				}
			}
			Ban_FenBuJin sshp = SteelsExtor[0];
			string firBh = sshp.Name;
			bool isKou = false;
			bool isWei = false;
			// Same accumulate-and-emit scan as SteelExport, but matching on Name, Jj and Gjs.Equal
			// and summing Quantity.
			for(var i=1;i<SteelsExtor.Count;i++) {
				bool wExport = true;
				if(SteelsExtor[i].Name == firBh && sshp.Jj == SteelsExtor[i].Jj && sshp.Gjs .Equal (SteelsExtor[i].Gjs)) {
					// With isMerg, identical quantities only raise SameCount. A different quantity
					// first folds the count into Quantity: 10 with SameCount 3 followed by 12
					// gives 30 + 12 = 42, with SameCount reset to 1.
					if(isMerg) {
						if(sshp.Quantity == SteelsExtor[i].Quantity)//名称下面所有数据项目一致
						{
							sshp.SameCount++;
						}
						else {
							if(sshp.SameCount>1) {
								sshp.Quantity *= sshp.SameCount;
								sshp.SameCount = 1;
							}
							sshp.Quantity += SteelsExtor[i].Quantity;
						}
					}
					else {
						sshp.Quantity += SteelsExtor[i].Quantity;
					}
					wExport = false;
				}
				if(wExport || i == SteelsExtor.Count - 1) {
					while(true) {
						// Only the first row of a run of equal names keeps the name; later rows of
						// that name are written with it blank.
						if(sshp.Name.Length>0 && firBh == sshp.Name) {
							if(isKou) {
								sshp.Name = "";
							}
							else {
								isKou = true;
							}
						}
						sshp.ToTable(a,isCircle);
						sshp = SteelsExtor[i];
						if(firBh != sshp.Name) {
							firBh = sshp.Name;
							isKou = false;
						}
	                    if (!isWei && wExport && (i == SteelsExtor.Count - 1))
	                    {
	                        isWei = true;
	                        continue;
	                    }
						break;
					}
				}
			}
		}
		/// <summary>
		/// 钢筋导出（名称相同，属性相同，长度一样相加）=======================================
		/// </summary>
		public static void SteelExport(List<SteelShape> steels,ArrayList arrL,string option) {
			// Shared by the 钢筋 exports. With fewer than two shapes it writes at most one row and
			// returns.
			if(steels.Count<2) {
				if(steels.Count > 0) {
					steels[0].ToTable(arrL);
				}
				return;
			}
			foreach(SteelShape s in steels) {
				// The first number before "-…mm" in BH becomes SortNum and, under 按定额组价, also
				// QuotaGroup; "N1 600-800mm" gives 600.
				Match mathc1 = Regex.Match(s.BH,@"(\d+)-(\d+)mm");
				if(ExportSort == "按定额组价"&& mathc1.Groups[1].Value.Length>0) {
					s.QuotaGroup = mathc1.Groups[1].Value;
				}
				s.SortNum = mathc1.Groups[1].Value.Length>0? Convert.ToInt32(mathc1.Groups[1].Value):0;//断面高度
				if(s.SortNum == 0 && s.BH.Length>0) {
					Array.ForEach(Encoding.Unicode.GetBytes(s.BH),delegate(byte a) { s.SortNum += a; });//如果找不到数字
				}
				// Uses the shape's own QZ as the rounding step for its length.
				s.RoundLength = Tools.ceiling(s.Length,s.QZ);//上取整
				// Total length is the rounded length plus both hooks.
				s.TotalLength = s.RoundLength + s.StartHook + s.EndHook;//总长
				// Only the first joint's distance is used as a sort key.
				if(s.JieTous.Count>0) {
					s.JointDistance = s.JieTous[0].Distance;
				}
			}
			List<SteelShape> SteelsExtor = new List<SteelShape>();
			if(option == "钢筋") {
				// With the stable chained sort, the 钢筋 order is QuotaGroup, SortNum, Zwz,
				// IsCircle, zj1 descending, Length descending, then jj1. The other option orders
				// by QuotaGroup, SortNum, zj1, TotalLength, RoundLength, jj1 and JointDistance.
				SteelsExtor = steels.OrderBy(a => a.JbZj.jj1).OrderByDescending(a => a.Length).OrderByDescending(a => a.JbZj.zj1).OrderBy(a => a.IsCircle).OrderBy(a => a.Zwz).OrderBy(a => a.SortNum).OrderBy(a=>a.QuotaGroup).ToList();
			}
			else {
				SteelsExtor = steels.OrderByDescending(a => a.JointDistance).OrderByDescending(a => a.JbZj.jj1).OrderByDescending(a => a.RoundLength).OrderByDescending(a => a.TotalLength).OrderByDescending(a => a.JbZj.zj1).OrderBy(a => a.SortNum).OrderBy(a=>a.QuotaGroup).ToList();
			}
			// sshp accumulates the current group, starting from the first sorted item; firBh is
			// the name whose first row has not yet been written.
			SteelShape sshp = SteelsExtor[0];
			string firBh = sshp.BH;
			bool isKou = false;
			bool isWei = false;
			for(var i=1;i<SteelsExtor.Count;i++) {
				bool wExport = true;
				// A later item merges only with the same BH and matching attributes, and merged
				// items are never written themselves.
				if (SteelsExtor[i].BH == firBh && sshp.SameAttributes (SteelsExtor[i]))
				{
					// Equal SL values raise SameCount. A different SL first folds the count into
					// SL: 5 with SameCount 2 followed by 7 gives 10 + 7 = 17.
					if (sshp.SL == SteelsExtor[i].SL)//属性值相同
					{
						sshp.SameCount++;
					}
					else
					{
						if (sshp.SameCount>1)
						{
							sshp.SL *= sshp.SameCount;
							sshp.SameCount = 1;
						}
						sshp.SL += SteelsExtor[i].SL;
					}
					wExport = false;
				}
				// A differing item or the last index writes the accumulator and moves sshp to item
				// i. For A, A, B: i = 1 merges the second A; at i = 2, A is written and sshp
				// becomes B.
				if(wExport || i == SteelsExtor.Count - 1) {
					while(true) {
						// isKou records that the first row for this name has been written, so
						// later rows with the same BH are written with BH blank.
						if(sshp.BH.Length>0 &&firBh == sshp.BH) {
							if(isKou) {
								sshp.BH = "";
							}
							else {
								isKou = true;
							}
						}
						sshp.ToTable(arrL);
						sshp = SteelsExtor[i];
						if(firBh != sshp.BH) {
							firBh = sshp.BH;
							isKou = false;
						}
	                    // When the last item differed, it has just become sshp but is not written
	                    // yet, so the loop runs once more to write it. isWei ensures this happens
	                    // only once.
	                    if (!isWei && wExport && (i == SteelsExtor.Count - 1))
	                    {
	                        isWei = true;
	                        continue;
	                    }
						break;
					}
                }
			}
		}
		/// <summary>
		/// 轮廓线导出（名称相同，属性相同，长度一样相加）=======================================
		/// </summary>
		private void PolyExport(List<PolyLineShape> steels,ArrayList a) {
			// CollectData receives an empty option string here, both for a single shape and for
			// grouped ones.
			if(steels.Count<2) {
				if(steels.Count > 0) {
					steels[0].CollectData(a,"");
				}
				return;
			}
			foreach(PolyLineShape s in steels) {
				Match mathc1 = Regex.Match(s.BH,@"(\d+)-(\d+)mm");
				s.SortNum = mathc1.Groups[1].Value.Length>0? Convert.ToInt32(mathc1.Groups[1].Value):0;//断面高度
			}
			// With the stable chained sort, the order is SortNum, zj1 descending, polyline length
			// descending, then jj1 descending.
			List<PolyLineShape> SteelsExtor = steels.OrderByDescending(x => x.JbZj.jj1).OrderByDescending(x => x.mPoly.Length).OrderByDescending(x => x.JbZj.zj1).OrderBy(x => x.SortNum).ToList();
			PolyLineShape sshp = SteelsExtor[0];
			string firBh = sshp.BH;
			bool isKou = false;
			bool isWei = false;
			for(var i=1;i<SteelsExtor.Count ;i++) {
				bool wExport = true;
				if(SteelsExtor[i].BH == firBh && sshp.IsSameAs(SteelsExtor[i])) {
					// IsCircle outlines are counted through SameCount; the others add their SL.
					if(sshp.IsCircle ) {
						sshp.SameCount++;
					}
					else {
						sshp.SL +=  SteelsExtor[i].SL;
					}
					wExport = false;
				}

				// Same write-then-advance scan as SteelExport, including the blank-repeated-name
				// rule and the extra pass for a differing last item.
				if(wExport || i == SteelsExtor.Count - 1) {
					while(true) {
						if(sshp.BH.Length>0 && firBh == sshp.BH) {
							if(isKou) {
								sshp.BH = "";
							}
							else {
								isKou = true;
							}
						}
						sshp.CollectData(a,"");
						sshp = SteelsExtor[i];
						if(firBh != sshp.BH) {
							firBh = sshp.BH;
							isKou = false;
						}
	                    if (!isWei && wExport && (i == SteelsExtor.Count - 1))
	                    {
	                        isWei = true;
	                        continue;
	                    }
						break;
					}
                }
			}

		}
		#endregion

		#region//其它功能
		/// <summary>
		/// Picks which of the eleven menu items to show from the selected label and captures the
		/// matching static; any label not listed cancels the menu.
		/// </summary>
		private void contextMenuStrip1_Opening(object sender,CancelEventArgs e) {
			string pnameStr = this.propertyGrid1.SelectedGridItem.Label;
			if(pnameStr.Contains("部位")) {
				if(pnameStr.Contains("桥台")) {
					itemOption(e,0);
				}
				else {
					// 部位 items other than 桥台 show only 修改相同梁段类型; 桥台 shows 修改相同桥梁名称.
					itemOption(e,6);
				}
				JTWG = ItemValue;
			}
			else if(pnameStr.Contains("桥梁段名称")) {
				if(pnameStr.Contains("左段")) {
					JTWG = EMenu.Current.LDbJT;
					// The left segment shows the left/right rename plus restore and delete; the
					// right segment shows only 修改梁段类型.
					itemOption(e,1,8,9);
				}
				else {
					JTWG = EMenu.Current.RDbJT;
					itemOption(e,7);
				}
				DBwz = ItemValue;
			}
			else if(pnameStr.Contains("桥梁类型")) {
				itemOption(e,2,5);
				JTType = ItemValue;
			}
			else if(pnameStr.Contains("图纸图框")) {
				// The item is also handed to FaBanChengTai before the menu offers 标注方式清零, restore
				// and delete.
				FaBanChengTai.gridItem = this.propertyGrid1.SelectedGridItem;
				itemOption(e,3,8,9);
			}
			else if(pnameStr.Contains("钢筋规格")) {
				itemOption(e,4);
				ZG = ItemValue;
			}
			else if(pnameStr.Contains("编号")) {
				itemOption(e,8,9);
			}
			else if(pnameStr.Contains("图名序列")) {
				itemOption(e,10);
			}
			else {
				e.Cancel = true;
			}
		}
		/// <summary>
		/// Shows exactly the listed indexes among items 0 to 10 and hides the rest. For 编号, items 8
		/// and 9 show only restore and delete. It then captures the item and its text and lets the
		/// menu open.
		/// </summary>
		void itemOption(CancelEventArgs e,params int[] items) {
			for(int i=0;i<11;i++) {
				if(items.Contains(i)) { contextMenuStrip1.Items[i].Visible = true; }
				else { contextMenuStrip1.Items[i].Visible = false; }
			}
			gridItem = this.propertyGrid1.SelectedGridItem;
			ItemValue = this.propertyGrid1.SelectedGridItem.Value.ToString();
			e.Cancel = false;
		}
		/// <summary>
		/// A right click clears Bh first, so CoverBianHao works from an empty string; any other
		/// button converts the current number.
		/// </summary>
		private void propertyGrid1_MouseDown(object sender,MouseEventArgs e) {
			if(e.Button == MouseButtons.Right) {
				EMenu.Current.Bh = "";
			}
			WorkingDocument.LockDocument();
			EMenu.Current.Bh = ToolCenter.CoverBianHao(EMenu.Current.Bh);
			Palettes.main_ETreeView.Set_Select();
		}

		/// <summary>
		/// Restores the default list for one of three list-backed properties and selects its first,
		/// empty, entry; other labels only rebind the grid.
		/// </summary>
		private void toolStripMenuItem3_Click(object sender,EventArgs e) {
			if(gridItem.Label =="提取文字") {
				EMenu.Current.WzList = new List<string> { "","跨径","左右梁段","0#台座","一恒车后","一车后","同一桥上" };
				EMenu.Current.Zwz = EMenu.Current.WzList[0];
			}
			else if(gridItem.Label =="规格及间距") {
				EMenu.Current.PjList = new List<string> { "","18@200","16@150" };
				EMenu.Current.Ggjj = EMenu.Current.PjList[0];
			}
			else if(gridItem.Label =="板编号词条") {
				EMenu.Current.BhcList = new List<string> { "","{}号顶板","{}号侧板"};
				EMenu.Current.BHC = EMenu.Current.BhcList[0];
			}
			propertyGrid1.SelectedObject = EMenu.Current;
		}
		/// <summary>
		/// Removes the captured value and selects the first remaining entry; when the list ends up
		/// empty, the current value stays as it was.
		/// </summary>
		private void toolStripMenuItem4_Click(object sender,EventArgs e) {
			if(gridItem.Label == "提取文字") {
				EMenu.Current.WzList.Remove(ItemValue);
				if(EMenu.Current.WzList.Count>0) {
					EMenu.Current.Zwz = EMenu.Current.WzList[0];
				}
			}
			else if(gridItem.Label == "规格及间距") {
				EMenu.Current.PjList.Remove(ItemValue);
				if(EMenu.Current.PjList.Count > 0) {
					EMenu.Current.Ggjj = EMenu.Current.PjList[0];
				}
			}
			else if(gridItem.Label == "板编号词条") {
				EMenu.Current.BhcList.Remove(ItemValue);
				if(EMenu.Current.BhcList.Count>0) {
					EMenu.Current.BHC = EMenu.Current.BhcList[0];
				}
			}
			propertyGrid1.SelectedObject = EMenu.Current;
		}
		#endregion

		#region//批量修改桥梁段名称

		//修改左侧和右侧的桥梁名称
		private void ytoolStripMenuItem_Click(object sender,EventArgs e) {
			changeOption = 1;
			WorkingDocument.SendStringToExecute  ("XGDBWG ",false,false,false);
		}
		//修改相同的桥梁名称
		private void ztoolStripMenuItem_Click(object sender,EventArgs e) {
			changeOption = 2;
			WorkingDocument.SendStringToExecute("XGDBWG ",false,false,false);
		}
		/// <summary>
		/// Takes a corner, drags a rectangle, and renames the bar ends of tagged entities crossing
		/// it; Enter or cancel at the corner prompt ends the repeat.
		/// </summary>
		[CommandMethod("XGDBWG")]
		public static void XGDBWG() {
			PromptPointOptions pp1 = new PromptPointOptions("点选要回车确认（为空回车结束）");
			pp1.AllowNone = true;
			PromptPointResult ppr1 = WorkingEditor.GetPoint(pp1);
			if(ppr1.Status != PromptStatus.OK) {
				return;
			}
			Rect_FB_Jig rJ = new Rect_FB_Jig(ppr1.Value);
			rJ.LineWidth = 10;
			if(WorkingEditor.Drag(rJ).Status != PromptStatus.OK) {
				return;
			}
			Polyline pln = new Polyline(4);
			Point3dCollection pts = new Point3dCollection();
			// The four jig corners are projected onto Tools.Eplane into a closed polyline, which
			// serves both the crossing selection and every containment test below.
			for(int i = 0;i<4;i++) {
				Point2d p2 = rJ.Pts[i].Convert2d(Tools.Eplane());
				pln.AddVertexAt(i ,p2,0,0,0);
				pts.Add(Tools.Pt2D3D(p2));
			}
			pln.Closed = true;
			PromptSelectionResult sr = WorkingEditor.SelectCrossingPolygon(pts ,Tools.SelFilter("<and,"+ (changeOption ==1? "<or,":"")+","));
			if(sr.Status == PromptStatus.OK) {
				Transaction tran = Tools.WorkingTransaction();
				try {
					for(int i=0;i<sr.Value.Count;i++) {
						ObjectId oid = sr.Value[i].ObjectId;
						Entity dbl = oid.GetObject(OpenMode.ForWrite) as Entity;
						ResultBuffer tvs = dbl.GetXDataForApplication(AutoDraw.AppName);
						if(tvs == null) {
							continue;
						}
						TypedValue[] xarr = tvs.AsArray();
						short _xdnu = (short)xarr[1].Value;
						if(dbl is Line) {
							// For the four bar codes, each end lying inside the rectangle is
							// renamed, with true for the start end and false for the end.
							if(_xdnu == EbBaoLuo.WQiang || _xdnu == EbBaoLuo.LDJYS || _xdnu == EbBaoLuo.LDJYJ || _xdnu == EbBaoLuo.FZJYQ) {
								Line _CLe = dbl as Line;
								SteelShape sshp = new SteelShape(_CLe,xarr);
								if(Tools.GetPointContainment(pln,sshp.StartPt)) {
									sshp.ModifyDbName(DBwz,JTWG,changeOption,true);
								}
								if(Tools.GetPointContainment(pln,sshp.EndPt)) {
									sshp.ModifyDbName(DBwz,JTWG,changeOption,false);
								}
								continue;
							}
						}
						if(dbl is BlockReference _fyRF) {
							if(_xdnu == 3 || _xdnu == 6) {
								ShuiPingJin sbfg = null;JC_ChengTai jiChu = null; BlockReference blr = null;
								if(_xdnu == 3) {//构件
									sbfg = new ShuiPingJin(_fyRF,xarr);
									blr = sbfg.blockReference;
								}
								else {//承台
									jiChu = new JC_ChengTai(_fyRF,xarr);
									blr = jiChu.BlockRef;
								}
								if(blr != null) {
									BlockTable bckTab = BlockTools.WorkingBlockTable(tran);
									BlockTableRecord blockTabR = tran.GetObject(bckTab[blr.Name],OpenMode.ForRead) as BlockTableRecord;
									// Inner lines are stored in block coordinates, so the offset
									// of the insertion point from the block origin is added before
									// testing containment.
									Vector3d pos = blr.Position - blockTabR.Origin;
									foreach(ObjectId id in blockTabR) {
										Line en = tran.GetObject(id,OpenMode.ForWrite) as Line;//选取块内部的直线
										if(en != null) {
											ResultBuffer outxd = en.GetXDataForApplication(AutoDraw.AppName);
											SteelShape sshp = new SteelShape(en,outxd.AsArray());
											bool fx = false;
											for(int i1 = 1; i1 < 3; i1++) {
												if(Tools.GetPointContainment(pln,(i1 == 1? sshp.StartPt:sshp.EndPt).Add(pos))) {
													sshp.ModifyDbName (DBwz ,JTWG,changeOption,i1 == 1);
													fx = true;
												}
											}
											// The owning block's XData is rewritten after each
											// inner line that had an end changed.
											if(fx) {
												if(_xdnu == 3) {
													sbfg.WriteXData(tran);
												}
												else {
													jiChu.WriteXData(tran);
												}
											}
										}
									}
								}
							}
						}
						// Outline polylines change only when changeOption is 2: an end inside the
						// rectangle gets JTWG on that side, and the entity is regenerated.
						if(dbl is Polyline && _xdnu == 17 && changeOption ==2) {
							PolyLineShape polyline = new PolyLineShape(dbl as Polyline,xarr);
							if(Tools.GetPointContainment(pln,(dbl as Polyline).StartPoint)) {
								polyline.LDbJT = JTWG;
								polyline.getEntity(true,false);
							}
							if(Tools.GetPointContainment(pln,(dbl as Polyline).EndPoint)) {
								polyline.RDbJT = JTWG;
								polyline.getEntity(true,false);
							}
						}
					}
					tran.Commit();
				}
				finally { tran.Dispose(); }
				// Recursion asks for the next rectangle until the first prompt returns non-OK.
				XGDBWG();
			}
		}
		#endregion
		#region//修改梁段的类型(T梁和一字形梁)=========================================
		private void ctoolStripMenuItem_Click(object sender,EventArgs e) {
			changeOption =1;
			WorkingDocument.SendStringToExecute("ModifyDBJT ",false,false,false);
		}
		private void uToolStripMenuItem_Click(object sender,EventArgs e) {
			changeOption = 2;
			WorkingDocument.SendStringToExecute("ModifyDBJT ",false,false,false);
		}
		/// <summary>
		/// Changes the name at whichever end of a picked bar lies near the pick point, for a plain
		/// line or for a line inside a block.
		/// </summary>
		[CommandMethod("ModifyDBJT")]
		public static void ModifyDBJT() {
			PromptEntityOptions ops2 = new PromptEntityOptions(("选择一个钢筋线或者桥梁框线"));
			ops2.AllowNone = true;
			PromptEntityResult per2 = WorkingEditor.GetEntity(ops2);
			if(per2.Status == PromptStatus.OK) {
				Transaction _Trans3 = Tools.WorkingTransaction();
				try {
					WorkingDocument.LockDocument();
					Entity _ent = _Trans3.GetObject(per2.ObjectId ,OpenMode.ForWrite) as Entity;
					ResultBuffer tvs = _ent.GetXDataForApplication(AutoDraw.AppName);
					if(tvs != null) {
						TypedValue[] xarr = tvs.AsArray();

						short _xdnu = (short)xarr[1].Value;
						if(_ent is Line) {
							if(_xdnu == EbBaoLuo.WQiang || _xdnu == EbBaoLuo.LDJYS || _xdnu == EbBaoLuo.LDJYJ || _xdnu == EbBaoLuo.FZJYQ) {
								Line _LiB1 = _ent as Line;
								// The pick must be within 200 of the line and within a third of
								// the bar length from an end, with the start checked first. A 3000
								// bar accepts picks within 1000 of either end.
								if(Tools.FootAndDistance(per2.PickedPoint,_LiB1.StartPoint,_LiB1.EndPoint,25).Item2 < 200) {
									int Qian1Index = 0;
									SteelShape sshp = new SteelShape(_LiB1,xarr);
									Point3d p3d = per2.PickedPoint;
									if(p3d.DistanceTo(sshp.StartPt) < sshp.Length / 3) {
										Qian1Index = 1;
									}
									else {
										p3d = per2.PickedPoint;
										if(p3d.DistanceTo(sshp.EndPt ) < sshp.Length / 3) {
											Qian1Index = 2;
										}
									}
									if(Qian1Index>0) {
										sshp.ModifyDbName(DBwz,JTWG,changeOption,Qian1Index==1);
										// The commit happens only when an end was changed;
										// otherwise disposing the transaction discards it.
										_Trans3.Commit();
									}
								}
							}
						}
						if(_ent is BlockReference _fyRF) {
							if(_xdnu == 3 || _xdnu == 6) {
								ShuiPingJin sbfg = null;JC_ChengTai jiChu = null; BlockReference blr = null;
								if(_xdnu == 3) {//构件
									sbfg = new ShuiPingJin(_fyRF,xarr);
									blr = sbfg.blockReference;
								}
								else {//承台
									jiChu = new JC_ChengTai(_fyRF,xarr);
									blr = jiChu.BlockRef;
								}
								if(blr != null) {
									BlockTable bckTab = BlockTools.WorkingBlockTable(_Trans3);
									BlockTableRecord blockTabR = _Trans3.GetObject(bckTab[blr.Name],OpenMode.ForRead) as BlockTableRecord;
									Vector3d pos = blr.Position - blockTabR.Origin;
									foreach(ObjectId id in blockTabR) {
										Line en = _Trans3.GetObject(id,OpenMode.ForWrite) as Line;//选取块内部的直线
										if(en != null ) {
											ResultBuffer outxd = en.GetXDataForApplication(AutoDraw.AppName);
											SteelShape sshp = new SteelShape(en,outxd.AsArray());
											if(Tools.FootAndDistance(per2.PickedPoint,en.StartPoint.Add(pos),en.EndPoint.Add(pos),25).Item2 < 200) {
												int Qian1Index = 0;
												Point3d p3d = per2.PickedPoint;
												// The inner line's ends are shifted by the block
												// offset before being compared with the pick.
												if(p3d.DistanceTo(sshp.StartPt.Add(pos)) < sshp.Length / 3) {
													Qian1Index = 1;
												}
												else {
													p3d = per2.PickedPoint;
													if(p3d.DistanceTo(sshp.EndPt.Add(pos) ) < sshp.Length / 3) {
														Qian1Index = 2;
													}
												}
												if(Qian1Index>0) {
													sshp.ModifyDbName(DBwz,JTWG,changeOption,Qian1Index==1);
													if(_xdnu == 3) {
														sbfg.WriteXData(_Trans3);
													}
													else {
														jiChu.WriteXData(_Trans3);
													}
													// Commits and stops at the first inner line that was
													// changed.
													_Trans3.Commit();
													break;
												}
											}
										}
									}
								}
							}
						}
					}
				}finally { _Trans3.Dispose(); }
				// Queued again after any OK pick, whether or not anything changed.
				WorkingDocument.SendStringToExecute("ModifyDBJT ",false,false,false);
			}
		}
		#endregion
		#region//修改桥梁段编号类型
		
		#region//桥台、左盖梁、盖梁、左段桥墩、桥墩、出台盖梁、右盖梁、右段桥墩、基础承台

		private void xtoolStripMenuItem_Click(object sender,EventArgs e) {
			string eds = string.Format("ModifyJTtype ");
			WorkingDocument.SendStringToExecute(eds,false,false,false);
		}
		//Modify JtType
		[CommandMethod("ModifyJTtype")]
		public  void ModifyJTtype() {
			PromptEntityOptions ops2 = new PromptEntityOptions("选择一个钢筋线或者桥梁框线");
			ops2.AllowNone = true;
			PromptEntityResult per2 = WorkingEditor.GetEntity(ops2);
			if(per2.Status == PromptStatus.OK) {
				Transaction _Trans3 = Tools.WorkingTransaction();
				try {
					Entity _ent = _Trans3.GetObject(per2.ObjectId,OpenMode.ForWrite) as Entity;
					ResultBuffer tvs = _ent.GetXDataForApplication(AutoDraw.AppName);
					// An untagged pick returns here; the finally still disposes the transaction,
					// and nothing is queued again.
					if(tvs == null) { return; }
					TypedValue[] xarr = tvs.AsArray();

					short _xdnu = (short)xarr[1].Value;
					if(_ent is Line && (_xdnu == EbBaoLuo.WQiang || _xdnu == EbBaoLuo.LDJYS || _xdnu == EbBaoLuo.LDJYJ || _xdnu == EbBaoLuo.FZJYQ)) {
						// Bars are modified at the picked point, and outline polylines through
						// ChangeJietouType.
						new SteelShape(_ent as Line,xarr).ModifyJtType(JTType,per2.PickedPoint);
					}
					else if(_ent is Polyline polyline && _xdnu == 17) {
						new PolyLineShape(polyline,xarr).ChangeJietouType(JTType,per2.PickedPoint);
					}
					else if(_ent is BlockReference _fyRF && _xdnu == 3) {
						ShuiPingJin sbfg = new ShuiPingJin(_fyRF,_fyRF.XData.AsArray());
						BlockReference blr = sbfg.blockReference;
						if(blr!= null) {
							BlockTable bckTab = BlockTools.WorkingBlockTable(_Trans3);
							BlockTableRecord blockTabR = _Trans3.GetObject(bckTab[blr.Name],OpenMode.ForWrite) as BlockTableRecord;
							// Moves the pick into block coordinates by subtracting the insertion
							// position.
							Point3d pos = per2.PickedPoint - (blr.Position - new Point3d());
							foreach(ObjectId id in blockTabR) {
								Line en = _Trans3.GetObject(id,OpenMode.ForWrite) as Line;//选取块内部的直线
								if(en != null ) {
									ResultBuffer outxd = en.GetXDataForApplication(AutoDraw.AppName);
									SteelShape sshp = new SteelShape(en,outxd.AsArray());
									// The first inner line within 200 of that point is handled.
									// The block XData is rewritten only when ModifyJtType reports
									// a change, and the scan stops at that line either way.
									if(Tools.IsPointOnLine(pos,sshp.StartPt,sshp.EndPt,200)) {
										if(sshp.ModifyJtType(JTType,pos)) {
											sbfg.WriteXData(_Trans3);
										}
										break;
									}
								}
							}
						}
					}
					_Trans3.Commit();
				}finally {
					_Trans3.Dispose();
				}
				// Queued again after every OK pick that had XData.
				xtoolStripMenuItem_Click(this,new EventArgs());
			}
		}
		#endregion
		#endregion
		#region//其它命令
		/// <summary>
		/// 计处点数
		/// </summary>
		private void btnPointCount_Click(object sender,EventArgs e) {
			WorkingDocument.SendStringToExecute("CountPointNum ",false,false,false);
		}
		/// <summary>
		/// 标注方式清零
		/// </summary>
		private void iToolStripMenuItem_Click(object sender,EventArgs e) {
			WorkingDocument.SendStringToExecute("SetCountToZero ",false,false,false);
		}
		/// <summary>
		/// 修改钢筋规格
		/// </summary>
		private void btnModifyZG_Click(object sender,System.EventArgs e) {
			WorkingDocument.SendStringToExecute("ModifySteelZG ",false,false,false);
		}
        //修改钢筋规格
        [CommandMethod("ModifySteelZG")]
        public void ModifySteelZG()
        {
            PromptSelectionOptions ops1 = new PromptSelectionOptions();
            ops1.MessageForAdding = "选择要修改的钢筋、李金或者钢筋定位筋，拉钩";
                // Group code 1001 is the XData application name, so only entities tagged by this
                // app are offered.
                SelectionFilter sf =new SelectionFilter(new TypedValue[] { new TypedValue(1001,AutoDraw.AppName) });//筛选出已处理成钢筋的
            PromptSelectionResult sr = WorkingEditor.GetSelection(ops1,sf);
            if(sr.Status == PromptStatus.OK) {
                Transaction _acTrans = Tools.WorkingTransaction();
                try
                {
                    int i = 0;
                    for (; i < sr.Value.Count; i++)
                    {
                        Entity acEnt = _acTrans.GetObject(sr.Value[i].ObjectId, OpenMode.ForWrite) as Entity;
                        ResultBuffer res = acEnt.GetXDataForApplication(AutoDraw.AppName);
                        if (res == null)
                        {
                            continue;
                        }
                        short _xdnu = (short)res.AsArray()[1].Value;
                        if (acEnt is Line cLine)
                        {
                            if (_xdnu == EbBaoLuo.WQiang || _xdnu == EbBaoLuo.LDJYS || _xdnu == EbBaoLuo.LDJYJ || _xdnu == EbBaoLuo.FZJYQ)
                            {
                                // Bar lines take the new spec and skip the remaining checks; lines
                                // with code 4 update their spec text instead.
                                new SteelShape(cLine, res.AsArray()).ModifyZG(ZG);
                                continue;
                            }
                            if (_xdnu == 4)
                            {
                                new VerticalRibShape(cLine, res.AsArray()).SetTextSpec(ZG);
                            }
                        }
                        else if (acEnt is Polyline polyline && _xdnu == 17)
                        {
                            new PolyLineShape(polyline, res.AsArray()).SetZG(ZG);
                        }
                        else if (acEnt is BlockReference acBlkRef)
                        {
                            if (_xdnu == 3)
                            {
                                // A horizontal-bar block updates its text and writes its XData
                                // back through the same transaction.
                                ShuiPingJin bpj = new ShuiPingJin(acBlkRef, res.AsArray());
                                bpj.SetTextHeights(ZG);
                                bpj.WriteXData(_acTrans);
                            }
                            else if (_xdnu == 6)
                            {
                                new JC_ChengTai(acBlkRef, res.AsArray()).UpdateSpecification(ZG);
                            }
                        }
                        else if (_xdnu == 15 || _xdnu == 16)
                        {
                            DBText Dt = acEnt as DBText;
                            if (Dt != null)
                            {
                                // Text height is Tools.ZiGao's third TextSize for
                                // EMenu.Current.ZG, truncated to int and raised to at least 100;
                                // 87.5 gives 100 and 250.9 gives 250.
                                Dt.Height = (double)Math.Max((int)Tools.ZiGao(EMenu.Current.ZG.ZG)[2].TextSize, 100);
                            }
                        }
                    }
                    _acTrans.Commit();
                }
                finally
                {
                    _acTrans.Dispose();
                }
                // Recursion repeats the selection until it returns non-OK.
                ModifySteelZG();
            }
        }
        #endregion

        /// <summary>
        /// 修改完钢筋后，当前编号加1
        /// </summary>
        private void ChangeCurrentBianHao() {
			// Increments only numbers containing '-'. The second of the four parts from
			// SplitBianHao must parse as an integer; parts A, 3, -, 2 become A4-2.
			if(EMenu.Current.Bh.Contains("-")) {
				string[] ggs = Tools.SplitBianHao(EMenu.Current.Bh);
				EMenu.Current.Bh = ggs[0] + ((Convert.ToInt32(ggs[1])) + 1).ToString() + ggs[2] + ggs[3];
				// Rebinds the palette's grid so the new number shows.
				Palettes.main_ETreeView.Set_Select();
			}
		}
	}
	#endregion
}
