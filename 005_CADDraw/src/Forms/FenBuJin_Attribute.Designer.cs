using System;

namespace CADDraw.Forms
{
	public class FenBuJin_Attribute : System.Windows.Forms.Form
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public FenBuJin_Attribute()
		{
			RuntimeInitializer.Initialize();
			this.gangJin = new CADDraw.Shape.GangJinS();
			this.kind = 15;
			this.zone = "";
			this.previousOutletText = "";
			this.previousCleanoutText = "";
			this.InitializeComponent();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public FenBuJin_Attribute(Autodesk.AutoCAD.DatabaseServices.DBText t)
		{
			RuntimeInitializer.Initialize();
			this.gangJin = new CADDraw.Shape.GangJinS();
			this.kind = 15;
			this.zone = "";
			this.previousOutletText = "";
			this.previousCleanoutText = "";
			this.sourceText = t;
			Autodesk.AutoCAD.DatabaseServices.TypedValue[] array = this.sourceText.XData.AsArray();
			this.kind = (short)array[1].Value;
			bool flag = this.kind != 15 && this.kind != 16;
			if (flag)
			{
				return;
			}
			bool flag2 = (short)array[2].Value > 1;
			if (flag2)
			{
				string text = (this.kind == 15) ? EncodedStrings.Get(31886) : EncodedStrings.Get(31880);
				char c = char.Parse(text);
				string textString = this.sourceText.TextString;
				this.elevation = textString.Split(c)[0];
				this.cleanoutCount = int.Parse(textString.Split(c)[1].Split('-')[0]);
				this.outletCount = int.Parse(textString.Split(c)[1].Split('-')[1]);
				this.gangJin = new CADDraw.Shape.GangJinS(textString.Split('-')[2]);
				bool flag3 = textString.Split('-').Length > 3;
				if (flag3)
				{
					this.zone = textString.Split('-')[3];
				}
			}
			else
			{
				this.elevation = (string)array[3].Value;
				this.gangJin = new CADDraw.Shape.GangJinS((string)array[4].Value);
				this.outletCount = (int)array[5].Value;
				this.cleanoutCount = (int)array[6].Value;
				bool flag4 = this.kind == 16;
				if (flag4)
				{
					this.zone = (string)array[7].Value;
				}
			}
			this.InitializeComponent();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void buttonSelect_Click(object sender, EventArgs e)
		{
			bool flag = this.sourceText != null;
			if (flag)
			{
				Autodesk.AutoCAD.DatabaseServices.Transaction transaction = CADDraw.Tool.Tools.WorkingTransaction();
				try
				{
					bool flag9 = this.elevation != this.txt屋顶标高.Text;
					if (flag9)
					{
						this.elevation = this.txt屋顶标高.Text;
					}
					bool flag10 = this.gangJin.ToString() != this.txt宽高.Text;
					if (flag10)
					{
						this.gangJin = new CADDraw.Shape.GangJinS(this.txt宽高.Text);
					}
					bool flag11 = this.outletCount.ToString() != this.txt上风口数量.Text;
					if (flag11)
					{
						this.outletCount = int.Parse(this.txt上风口数量.Text);
					}
					bool flag12 = this.cleanoutCount.ToString() != this.txt抄清洗口数量.Text;
					if (flag12)
					{
						this.cleanoutCount = int.Parse(this.txt抄清洗口数量.Text);
					}
					bool flag13 = this.zone != this.txt村属性.Text;
					if (flag13)
					{
						this.zone = this.txt村属性.Text;
					}
					bool flag14 = this.kind == 15;
					if (flag14)
					{
						this.sourceText.TextString = string.Concat(new string[]
						{
							this.elevation,
							EncodedStrings.Get(31892),
							this.cleanoutCount.ToString(),
							EncodedStrings.Get(31898),
							this.outletCount.ToString(),
							EncodedStrings.Get(31904),
							this.gangJin.ToString()
						});
					}
					else
					{
						bool flag15 = this.kind == 16;
						if (flag15)
						{
							this.sourceText.TextString = string.Concat(new string[]
							{
								this.elevation,
								EncodedStrings.Get(31910),
								this.cleanoutCount.ToString(),
								EncodedStrings.Get(31916),
								this.outletCount.ToString(),
								EncodedStrings.Get(31922),
								this.gangJin.ToString(),
								EncodedStrings.Get(31928),
								this.zone
							});
						}
					}
					transaction.Commit();
				}
				finally
				{
					bool flag16 = transaction != null;
					if (flag16)
					{
						((IDisposable)transaction).Dispose();
					}
				}
				Autodesk.AutoCAD.EditorInput.SelectionFilter filter = new Autodesk.AutoCAD.EditorInput.SelectionFilter(new Autodesk.AutoCAD.DatabaseServices.TypedValue[]
				{
					new Autodesk.AutoCAD.DatabaseServices.TypedValue(-4, "<OR"),
					new Autodesk.AutoCAD.DatabaseServices.TypedValue(1001, AutoDraw.AppName),
					new Autodesk.AutoCAD.DatabaseServices.TypedValue(0, "PDLINE"),
					new Autodesk.AutoCAD.DatabaseServices.TypedValue(-4, "OR>")
				});
				Autodesk.AutoCAD.EditorInput.PromptSelectionOptions options = new Autodesk.AutoCAD.EditorInput.PromptSelectionOptions();
				bool flag2 = this.kind == 15;
				if (flag2)
				{
					options.MessageForAdding = "\\n请选择要改变风管属性的风管";
				}
				else
				{
					bool flag3 = this.kind == 16;
					if (flag3)
					{
						options.MessageForAdding = "\\n请选择要改变桥架属性的桥架";
					}
				}
				Autodesk.AutoCAD.EditorInput.PromptSelectionResult selection = CADDraw.Tool.Tools.WorkingEditor.GetSelection(options, filter);
				bool flag4 = selection.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.OK;
				if (flag4)
				{
					Autodesk.AutoCAD.EditorInput.SelectionSet selectionSet = selection.Value;
					Autodesk.AutoCAD.DatabaseServices.Transaction transaction2 = CADDraw.Tool.Tools.WorkingTransaction();
					try
					{
						for (int i = 0; i < selectionSet.Count; i++)
						{
							Autodesk.AutoCAD.DatabaseServices.DBObject @object = transaction2.GetObject(selectionSet[i].ObjectId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForWrite);
							Autodesk.AutoCAD.DatabaseServices.ResultBuffer xdataForApplication = @object.GetXDataForApplication(AutoDraw.AppName);
							bool flag5 = @object is Autodesk.AutoCAD.DatabaseServices.DBText && xdataForApplication != null && (short)xdataForApplication.AsArray()[1].Value == this.kind;
							if (flag5)
							{
								bool flag6 = this.kind == 15;
								if (flag6)
								{
									((Autodesk.AutoCAD.DatabaseServices.DBText)@object).TextString = string.Concat(new string[]
									{
										this.elevation,
										EncodedStrings.Get(31998),
										this.cleanoutCount.ToString(),
										EncodedStrings.Get(32004),
										this.outletCount.ToString(),
										EncodedStrings.Get(32010),
										this.gangJin.ToString()
									});
								}
								else
								{
									bool flag7 = this.kind == 16;
									if (flag7)
									{
										((Autodesk.AutoCAD.DatabaseServices.DBText)@object).TextString = string.Concat(new string[]
										{
											this.elevation,
											EncodedStrings.Get(32016),
											this.cleanoutCount.ToString(),
											EncodedStrings.Get(32022),
											this.outletCount.ToString(),
											EncodedStrings.Get(32028),
											this.gangJin.ToString(),
											EncodedStrings.Get(32034),
											this.zone
										});
									}
								}
							}
						}
						transaction2.Commit();
						this.DialogResult = System.Windows.Forms.DialogResult.OK;
					}
					finally
					{
						bool flag8 = transaction2 != null;
						if (flag8)
						{
							((IDisposable)transaction2).Dispose();
						}
					}
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void buttonOk_Click(object sender, EventArgs e)
		{
			bool flag5 = this.elevation != this.txt屋顶标高.Text;
			if (flag5)
			{
				this.elevation = this.txt屋顶标高.Text;
			}
			bool flag6 = this.gangJin.ToString() != this.txt宽高.Text;
			if (flag6)
			{
				this.gangJin = new CADDraw.Shape.GangJinS(this.txt宽高.Text);
			}
			bool flag7 = this.outletCount.ToString() != this.txt上风口数量.Text;
			if (flag7)
			{
				this.outletCount = int.Parse(this.txt上风口数量.Text);
			}
			bool flag8 = this.cleanoutCount.ToString() != this.txt抄清洗口数量.Text;
			if (flag8)
			{
				this.cleanoutCount = int.Parse(this.txt抄清洗口数量.Text);
			}
			bool flag9 = this.zone != this.txt村属性.Text;
			if (flag9)
			{
				this.zone = this.txt村属性.Text;
			}
			Autodesk.AutoCAD.DatabaseServices.Transaction transaction = CADDraw.Tool.Tools.WorkingTransaction();
			try
			{
				bool flag10 = this.kind == 15;
				if (flag10)
				{
					this.sourceText.TextString = string.Concat(new string[]
					{
						this.elevation,
						EncodedStrings.Get(32040),
						this.cleanoutCount.ToString(),
						EncodedStrings.Get(32046),
						this.outletCount.ToString(),
						EncodedStrings.Get(32052),
						this.gangJin.ToString()
					});
				}
				else
				{
					bool flag11 = this.kind == 16;
					if (flag11)
					{
						this.sourceText.TextString = string.Concat(new string[]
						{
							this.elevation,
							EncodedStrings.Get(32058),
							this.cleanoutCount.ToString(),
							EncodedStrings.Get(32064),
							this.outletCount.ToString(),
							EncodedStrings.Get(32070),
							this.gangJin.ToString(),
							EncodedStrings.Get(32076),
							this.zone
						});
					}
				}
				transaction.Commit();
			}
			finally
			{
				bool flag12 = transaction != null;
				if (flag12)
				{
					((IDisposable)transaction).Dispose();
				}
			}
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void buttonExit_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void FenBuJin_Attribute_Load(object sender, EventArgs e)
		{
			this.txt屋顶标高.Text = this.elevation;
			this.txt抄清洗口数量.Text = this.cleanoutCount.ToString();
			this.txt宽高.Text = this.gangJin.ToString();
			this.txt上风口数量.Text = this.outletCount.ToString();
			this.previousOutletText = this.txt上风口数量.Text;
			this.previousCleanoutText = this.txt抄清洗口数量.Text;
			this.txt村属性.Text = this.zone;
			this.txt村属性.Visible = false;
			this.labelVillage.Visible = false;
			bool flag = this.kind == 16;
			if (flag)
			{
				this.Text = "桥架属性";
				this.txt村属性.Visible = true;
				this.labelVillage.Visible = true;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void txtCleanoutCount_Validated(object sender, EventArgs e)
		{
			bool flag = !System.Text.RegularExpressions.Regex.IsMatch(this.txt抄清洗口数量.Text, EncodedStrings.Get(32110));
			if (flag)
			{
				this.txt抄清洗口数量.Text = this.previousCleanoutText;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void txtCleanoutCount_Click(object sender, EventArgs e)
		{
			this.previousCleanoutText = this.txt抄清洗口数量.Text;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void txtOutletCount_Click(object sender, EventArgs e)
		{
			this.previousOutletText = this.txt上风口数量.Text;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void txtOutletCount_Validated(object sender, EventArgs e)
		{
			bool flag = !System.Text.RegularExpressions.Regex.IsMatch(this.txt上风口数量.Text, EncodedStrings.Get(32096));
			if (flag)
			{
				this.txt上风口数量.Text = this.previousOutletText;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			bool flag = disposing && this.components != null;
			if (flag)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(FenBuJin_Attribute));
			this.label1 = new System.Windows.Forms.Label();
			this.txt屋顶标高 = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txt宽高 = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txt上风口数量 = new System.Windows.Forms.TextBox();
			this.txt抄清洗口数量 = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.buttonExit = new System.Windows.Forms.Button();
			this.labelVillage = new System.Windows.Forms.Label();
			this.txt村属性 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 36);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(53, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "屋顶标高";
			this.txt屋顶标高.Location = new System.Drawing.Point(74, 6);
			this.txt屋顶标高.Name = "屋顶标高";
			this.txt屋顶标高.Size = new System.Drawing.Size(100, 21);
			this.txt屋顶标高.TabIndex = 1;
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(29, 12);
			this.label2.TabIndex = 2;
			this.label2.Text = "标高";
			this.txt宽高.Location = new System.Drawing.Point(74, 33);
			this.txt宽高.Name = "宽高";
			this.txt宽高.Size = new System.Drawing.Size(100, 21);
			this.txt宽高.TabIndex = 3;
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 63);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(29, 12);
			this.label3.TabIndex = 4;
			this.label3.Text = "宽高";
			this.txt上风口数量.Location = new System.Drawing.Point(74, 60);
			this.txt上风口数量.Name = "上风口数量";
			this.txt上风口数量.Size = new System.Drawing.Size(100, 21);
			this.txt上风口数量.TabIndex = 5;
			this.txt上风口数量.Click += new System.EventHandler(this.txtOutletCount_Click);
			this.txt上风口数量.Validated += new System.EventHandler(this.txtOutletCount_Validated);
			this.txt抄清洗口数量.Location = new System.Drawing.Point(74, 87);
			this.txt抄清洗口数量.Name = "抄清洗口数量";
			this.txt抄清洗口数量.Size = new System.Drawing.Size(100, 21);
			this.txt抄清洗口数量.TabIndex = 6;
			this.txt抄清洗口数量.Click += new System.EventHandler(this.txtCleanoutCount_Click);
			this.txt抄清洗口数量.Validated += new System.EventHandler(this.txtCleanoutCount_Validated);
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 90);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(29, 12);
			this.label4.TabIndex = 7;
			this.label4.Text = "抄风口";
			this.button1.Location = new System.Drawing.Point(14, 145);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(40, 23);
			this.button1.TabIndex = 8;
			this.button1.Text = "选择";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.buttonSelect_Click);
			this.button2.Location = new System.Drawing.Point(74, 145);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(40, 23);
			this.button2.TabIndex = 9;
			this.button2.Text = "确定";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.buttonOk_Click);
			this.buttonExit.Location = new System.Drawing.Point(134, 145);
			this.buttonExit.Name = "buttonExit";
			this.buttonExit.Size = new System.Drawing.Size(40, 23);
			this.buttonExit.TabIndex = 10;
			this.buttonExit.Text = "取消";
			this.buttonExit.UseVisualStyleBackColor = true;
			this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
			this.labelVillage.AutoSize = true;
			this.labelVillage.Location = new System.Drawing.Point(12, 117);
			this.labelVillage.Name = "labelVillage";
			this.labelVillage.Size = new System.Drawing.Size(29, 12);
			this.labelVillage.TabIndex = 12;
			this.labelVillage.Text = "分区";
			this.txt村属性.Location = new System.Drawing.Point(74, 114);
			this.txt村属性.Name = "txt村属性";
			this.txt村属性.Size = new System.Drawing.Size(100, 21);
			this.txt村属性.TabIndex = 11;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			base.ClientSize = new System.Drawing.Size(222, 210);
			base.Controls.Add(this.labelVillage);
			base.Controls.Add(this.txt村属性);
			base.Controls.Add(this.buttonExit);
			base.Controls.Add(this.button2);
			base.Controls.Add(this.button1);
			base.Controls.Add(this.label4);
			base.Controls.Add(this.txt抄清洗口数量);
			base.Controls.Add(this.txt上风口数量);
			base.Controls.Add(this.label3);
			base.Controls.Add(this.txt宽高);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.txt屋顶标高);
			base.Controls.Add(this.label1);
			this.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "FenBuJin_Attribute";
			this.ShowIcon = false;
			this.Text = "字体属性";
			base.Load += new System.EventHandler(this.FenBuJin_Attribute_Load);
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private CADDraw.Shape.GangJinS gangJin;

		private int outletCount;

		private int cleanoutCount;

		private string elevation;

		private Autodesk.AutoCAD.DatabaseServices.DBText sourceText;

		private short kind;

		private string zone;

		private string previousOutletText;

		private string previousCleanoutText;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label label1;

		private System.Windows.Forms.TextBox txt屋顶标高;

		private System.Windows.Forms.Label label2;

		private System.Windows.Forms.TextBox txt宽高;

		private System.Windows.Forms.Label label3;

		private System.Windows.Forms.TextBox txt上风口数量;

		private System.Windows.Forms.TextBox txt抄清洗口数量;

		private System.Windows.Forms.Label label4;

		private System.Windows.Forms.Button button1;

		private System.Windows.Forms.Button button2;

		private System.Windows.Forms.Button buttonExit;

		private System.Windows.Forms.Label labelVillage;

		private System.Windows.Forms.TextBox txt村属性;
	}
}
