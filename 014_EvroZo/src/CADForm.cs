/*
 * Hosts a CAD drawing view with a toolbar that opens a DXF file and picks section drawings into an
 * EProject. While snowDraw loads a file on the calling thread, a wait form runs on its own STA
 * thread. CloseWaitForm closes that form once its handle exists and then joins the thread. Picking
 * runs PickSection as a snowDraw command, and AddSection names the section from a text ending in 图
 * before adding the entities to the project.
 */
namespace EvroZo
{

	public class CADForm : System.Windows.Forms.Form
	{
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public CADForm(EProject p)
		{
			InitializeComponent();
			project = p;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void CADForm_Load(object a, System.EventArgs b)
		{
		}

		public Snow.SnowDraw GetSnowDraw2
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return snowDraw; }
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void OpenDXF()
		{
			System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
			dialog.Filter = "CAD(*.dxf)|*.dxf|All(*.*)|*.*";
			dialog.Title = "Open Dwg File";

			if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				return;

			if (Grand.API.FileOccupy(dialog.FileName))
			{
				System.Windows.Forms.MessageBox.Show("File is in use!");
				return;
			}

			// Reset clears the signal left by an earlier open, so CloseWaitForm waits for this new
			// form's handle instead of passing straight through.
			formShown.Reset();
			showThread = new System.Threading.Thread(Show_Form);
			// A thread that runs a Windows Forms message loop must be STA.
			showThread.SetApartmentState(System.Threading.ApartmentState.STA);
			showThread.Start();

			// Both branches close the wait form before any message box appears.
			if (!snowDraw.OpenDwg(dialog.FileName))
			{
				CloseWaitForm();
				System.Windows.Forms.MessageBox.Show("Unable to open file.");
			}
			else
			{
				CloseWaitForm();
			}
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		object CreateSnowObject(string a)
		{
			var asm = typeof(Snow.SnowFile).Assembly;
			var type = asm.GetType(a);
			if (type == null)
				return null;
			return System.Activator.CreateInstance(type);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Show_Form()
		{
			fileShowForm = new FileShowForm();
			// Signalling on HandleCreated ensures Invoke has a window handle to marshal to.
			fileShowForm.HandleCreated += delegate { formShown.Set(); };
			System.Windows.Forms.Application.Run(fileShowForm);
		}

		private void CloseWaitForm()
		{
			// The order matters: wait for the handle, then close the form on its own thread, which
			// ends Application.Run, then Join so that thread has finished before returning.
			formShown.WaitOne();
			fileShowForm.Invoke(new System.Windows.Forms.MethodInvoker(fileShowForm.Close));
			showThread.Join();
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void openButton_Click(object a, System.EventArgs b)
		{
			OpenDXF();
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void pickSectionButton_Click(object a, System.EventArgs b)
		{
			snowDraw.Command(PickSection, true);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void CADForm_FormClosed(object a, System.Windows.Forms.FormClosedEventArgs b)
		{
			// showThread is null until a file has been opened.
			if (showThread != null)
			{
				showThread.Abort();
				showThread = null;
			}
			snowDraw.Dispose();
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void PickSection(Snow.Editor a)
		{
			// Only an OK status continues, so a cancelled or failed selection adds nothing.
			var rst = a.SelectEntityS("请选择文字", null);
			if (rst.Status != Snow.PromptStatus.OK)
				return;
			a.Invoke(AddSection, project, rst.Value);
		}

		/// <summary>
		/// Keeps the text from just after the last whitespace before the first 图, up to and
		/// including that 图; for example, "A 1-1图" gives "1-1图". With no whitespace the whole
		/// prefix is kept, and with no 图 the whole string is kept. A result under three characters
		/// yields null.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static string ExtractSectionName(string s)
		{
			if (s == null) return null;
			int start = -1;
			for (int i = 0; i < s.Length; i++)
			{
				// This test comes before the whitespace test, so a 图 right after a space still
				// cuts, and "X 图" becomes "图", which is rejected.
				if (s[i] == '图' && i - 1 >= start)
				{
					s = s.Substring(start + 1, i - start);
					break;
				}
				if (char.IsWhiteSpace(s[i]))
					start = i;
			}
			if (s.Length < 3)
				return null;
			return s;
		}

		/// <summary>
		/// Among text entities whose trimmed text is longer than two characters and ends in 图,
		/// keeps the one with the smallest Y whose name survives ExtractSectionName. For example,
		/// "A 1-1图" at Y 50 and "B 2-2图" at Y 10 give "2-2图". Every selected entity goes to the
		/// project, with an empty name when none qualifies.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static void AddSection(EProject a, Snow.Entity[] b)
		{
			double nearestDist = double.MaxValue;
			string sectName = null;
			foreach (var ent in b)
			{
				if (ent is Snow.IText)
				{
					var text = (Snow.IText)ent;
					var name = text.Text.TrimEnd();
					if (name.Length > 2 && name[name.Length - 1] == '图')
					{
						if (sectName == null || text.Point.Y < nearestDist)
						{
							name = ExtractSectionName(name);
							// A rejected name leaves both the current choice and nearestDist
							// unchanged.
							if (name == null) continue;
							nearestDist = text.Point.Y;
							sectName = name;
						}
					}
				}
			}
			a.AddDrawing(sectName == null ? "" : sectName.TrimStart(), b);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region 窗体设计器生成的代码

		private EProject project;
		private FileShowForm fileShowForm;
		private System.Threading.Thread showThread;
		private System.Threading.ManualResetEvent formShown = new System.Threading.ManualResetEvent(false);

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton openButton;
		private System.Windows.Forms.ToolStripButton pickSectionButton;

		Snow.SnowDraw snowDraw;

		/// <summary>
		/// 设计器支持所需的方法 - 不要修改
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(EvroZo.CADForm));
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.openButton = new System.Windows.Forms.ToolStripButton();
			this.pickSectionButton = new System.Windows.Forms.ToolStripButton();
			this.snowDraw = new Snow.SnowDraw();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.openButton,
				this.pickSectionButton
			});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "Qo21oNZ0h6";
			this.toolStrip.Size = new System.Drawing.Size(1010, 25);
			this.toolStrip.TabIndex = 0;
			this.toolStrip.Text = "toolStrip";
			this.openButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.openButton.Image = ((System.Drawing.Image)(resources.GetObject("0vYI58682Yf")));
			this.openButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.openButton.Name = "CTI271MUcmn";
			this.openButton.Size = new System.Drawing.Size(23, 22);
			this.openButton.Text = "读取";
			this.openButton.Click += new System.EventHandler(openButton_Click);
			this.pickSectionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.pickSectionButton.Image = ((System.Drawing.Image)(resources.GetObject("wib0L4BGkIp")));
			this.pickSectionButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.pickSectionButton.Name = "jGD2AIaqjjX";
			this.pickSectionButton.Size = new System.Drawing.Size(23, 22);
			this.pickSectionButton.Text = "拾取断面";
			this.pickSectionButton.Click += new System.EventHandler(pickSectionButton_Click);
			this.snowDraw.BackColor = System.Drawing.Color.Black;
			this.snowDraw.Dock = System.Windows.Forms.DockStyle.Fill;
			this.snowDraw.Location = new System.Drawing.Point(0, 25);
			this.snowDraw.Name = "yeY2XFbNz71";
			this.snowDraw.Size = new System.Drawing.Size(1010, 525);
			this.snowDraw.TabIndex = 4;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1010, 550);
			this.Controls.Add(this.snowDraw);
			this.Controls.Add(this.toolStrip);
			this.Name = "jQg2PYz3N9X";
			this.Text = "CAD视图";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(CADForm_FormClosed);
			this.Load += new System.EventHandler(CADForm_Load);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
