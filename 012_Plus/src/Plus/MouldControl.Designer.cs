using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace Plus
{
	public class MouldControl : System.Windows.Forms.UserControl
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MouldControl()
		{
			InitializeComponent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OuterApplyButton_Click(object sender, EventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool SelectTaggedInRectangle(int mode)
		{
			string Prompt = Resources.StringTable.hsQUYfKccX(7748);
			Point2d? point = UserPrompts.GetPoint(Prompt, null);
			if (!point.HasValue)
			{
				return false;
			}
			Point2d value = point.Value;
			RectangleDrawing.RectangleJig jig = new RectangleDrawing.RectangleJig(value);
			PromptResult promptResult = Desk.Editor.Drag(jig);
			bool result;
			if (promptResult.Status != PromptStatus.OK)
			{
				result = true;
			}
			else
			{
				Point2d right = jig.EndPoint;
				Bounds2.BoundingBox2d bounds = new Bounds2.BoundingBox2d(value, right);
				TypedValue[] filter = new TypedValue[]
				{
					new TypedValue(0, Resources.StringTable.hsQUYfKccX(7764)),
					new TypedValue(1001, Resources.StringTable.hsQUYfKccX(7788))
				};
				Desk.RegionSelection(filter, value, right);
				using (Transaction transaction = Desk.Transaction())
				{
				}
				result = true;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			this.ArrowGroup = new System.Windows.Forms.GroupBox();
			this.ArrowRightButton = new System.Windows.Forms.Button();
			this.ArrowCenterButton = new System.Windows.Forms.Button();
			this.ArrowLeftButton = new System.Windows.Forms.Button();
			this.BottomRightButton = new System.Windows.Forms.Button();
			this.BottomLeftButton = new System.Windows.Forms.Button();
			this.FirstGroup = new System.Windows.Forms.GroupBox();
			this.FirstSpinDownButton = new System.Windows.Forms.Button();
			this.FirstSpinUpButton = new System.Windows.Forms.Button();
			this.FirstValueBox = new System.Windows.Forms.TextBox();
			this.FirstLabel = new System.Windows.Forms.Label();
			this.FirstApplyButton = new System.Windows.Forms.Button();
			this.FirstNameLabel = new System.Windows.Forms.Label();
			this.FirstSecondaryBox = new System.Windows.Forms.TextBox();
			this.FirstCancelButton = new System.Windows.Forms.Button();
			this.SecondGroup = new System.Windows.Forms.GroupBox();
			this.SecondSpinButton = new System.Windows.Forms.Button();
			this.SecondValueBox = new System.Windows.Forms.TextBox();
			this.SecondLabel = new System.Windows.Forms.Label();
			this.SecondApplyButton = new System.Windows.Forms.Button();
			this.SecondNameLabel = new System.Windows.Forms.Label();
			this.SecondInputBox = new System.Windows.Forms.TextBox();
			this.SecondCancelButton = new System.Windows.Forms.Button();
			this.OuterGroup = new System.Windows.Forms.GroupBox();
			this.InnerGroup = new System.Windows.Forms.GroupBox();
			this.InnerRightButton = new System.Windows.Forms.Button();
			this.InnerLeftButton = new System.Windows.Forms.Button();
			this.OuterSpinDownButton = new System.Windows.Forms.Button();
			this.OuterSpinUpButton = new System.Windows.Forms.Button();
			this.OuterValueBox = new System.Windows.Forms.TextBox();
			this.OuterNameLabel = new System.Windows.Forms.Label();
			this.OuterApplyButton = new System.Windows.Forms.Button();
			this.OuterTitleLabel = new System.Windows.Forms.Label();
			this.OuterInputBox = new System.Windows.Forms.TextBox();
			this.OuterCancelButton = new System.Windows.Forms.Button();
			this.WideButton = new System.Windows.Forms.Button();
			this.ArrowGroup.SuspendLayout();
			this.FirstGroup.SuspendLayout();
			this.SecondGroup.SuspendLayout();
			this.OuterGroup.SuspendLayout();
			this.InnerGroup.SuspendLayout();
			this.SuspendLayout();
			//
			//ArrowGroup
			//
			this.ArrowGroup.Controls.Add(this.ArrowRightButton);
			this.ArrowGroup.Controls.Add(this.ArrowCenterButton);
			this.ArrowGroup.Controls.Add(this.ArrowLeftButton);
			this.ArrowGroup.Location = new System.Drawing.Point(3, 435);
			this.ArrowGroup.Name = Resources.StringTable.hsQUYfKccX(7804);
			this.ArrowGroup.Size = new System.Drawing.Size(175, 52);
			this.ArrowGroup.TabIndex = 20;
			this.ArrowGroup.TabStop = false;
			this.ArrowGroup.Text = Resources.StringTable.hsQUYfKccX(7826);
			//
			//ArrowRightButton
			//
			this.ArrowRightButton.Location = new System.Drawing.Point(117, 19);
			this.ArrowRightButton.Margin = new System.Windows.Forms.Padding(2);
			this.ArrowRightButton.Name = Resources.StringTable.hsQUYfKccX(7834);
			this.ArrowRightButton.Size = new System.Drawing.Size(52, 23);
			this.ArrowRightButton.TabIndex = 7;
			this.ArrowRightButton.Text = Resources.StringTable.hsQUYfKccX(7854);
			this.ArrowRightButton.UseVisualStyleBackColor = true;
			//
			//ArrowCenterButton
			//
			this.ArrowCenterButton.Location = new System.Drawing.Point(62, 19);
			this.ArrowCenterButton.Margin = new System.Windows.Forms.Padding(2);
			this.ArrowCenterButton.Name = Resources.StringTable.hsQUYfKccX(7862);
			this.ArrowCenterButton.Size = new System.Drawing.Size(52, 23);
			this.ArrowCenterButton.TabIndex = 6;
			this.ArrowCenterButton.Text = Resources.StringTable.hsQUYfKccX(7882);
			this.ArrowCenterButton.UseVisualStyleBackColor = true;
			//
			//ArrowLeftButton
			//
			this.ArrowLeftButton.Location = new System.Drawing.Point(7, 19);
			this.ArrowLeftButton.Margin = new System.Windows.Forms.Padding(2);
			this.ArrowLeftButton.Name = Resources.StringTable.hsQUYfKccX(7890);
			this.ArrowLeftButton.Size = new System.Drawing.Size(52, 23);
			this.ArrowLeftButton.TabIndex = 0;
			this.ArrowLeftButton.Text = Resources.StringTable.hsQUYfKccX(7910);
			this.ArrowLeftButton.UseVisualStyleBackColor = true;
			//
			//BottomRightButton
			//
			this.BottomRightButton.Location = new System.Drawing.Point(109, 407);
			this.BottomRightButton.Margin = new System.Windows.Forms.Padding(2);
			this.BottomRightButton.Name = Resources.StringTable.hsQUYfKccX(7918);
			this.BottomRightButton.Size = new System.Drawing.Size(69, 23);
			this.BottomRightButton.TabIndex = 19;
			this.BottomRightButton.Text = Resources.StringTable.hsQUYfKccX(7938);
			this.BottomRightButton.UseVisualStyleBackColor = true;
			//
			//BottomLeftButton
			//
			this.BottomLeftButton.Location = new System.Drawing.Point(3, 407);
			this.BottomLeftButton.Margin = new System.Windows.Forms.Padding(2);
			this.BottomLeftButton.Name = Resources.StringTable.hsQUYfKccX(7950);
			this.BottomLeftButton.Size = new System.Drawing.Size(69, 23);
			this.BottomLeftButton.TabIndex = 18;
			this.BottomLeftButton.Text = Resources.StringTable.hsQUYfKccX(7968);
			this.BottomLeftButton.UseVisualStyleBackColor = true;
			//
			//FirstGroup
			//
			this.FirstGroup.Controls.Add(this.FirstSpinDownButton);
			this.FirstGroup.Controls.Add(this.FirstSpinUpButton);
			this.FirstGroup.Controls.Add(this.FirstValueBox);
			this.FirstGroup.Controls.Add(this.FirstLabel);
			this.FirstGroup.Controls.Add(this.FirstApplyButton);
			this.FirstGroup.Controls.Add(this.FirstNameLabel);
			this.FirstGroup.Controls.Add(this.FirstSecondaryBox);
			this.FirstGroup.Controls.Add(this.FirstCancelButton);
			this.FirstGroup.Location = new System.Drawing.Point(3, 273);
			this.FirstGroup.Name = Resources.StringTable.hsQUYfKccX(7980);
			this.FirstGroup.Size = new System.Drawing.Size(175, 99);
			this.FirstGroup.TabIndex = 17;
			this.FirstGroup.TabStop = false;
			this.FirstGroup.Text = Resources.StringTable.hsQUYfKccX(8002);
			//
			//FirstSpinDownButton
			//
			this.FirstSpinDownButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.FirstSpinDownButton.Location = new System.Drawing.Point(138, 46);
			this.FirstSpinDownButton.Margin = new System.Windows.Forms.Padding(2);
			this.FirstSpinDownButton.Name = Resources.StringTable.hsQUYfKccX(8008);
			this.FirstSpinDownButton.Size = new System.Drawing.Size(27, 19);
			this.FirstSpinDownButton.TabIndex = 12;
			this.FirstSpinDownButton.Tag = Resources.StringTable.hsQUYfKccX(8028);
			this.FirstSpinDownButton.Text = Resources.StringTable.hsQUYfKccX(8034);
			this.FirstSpinDownButton.UseVisualStyleBackColor = true;
			//
			//FirstSpinUpButton
			//
			this.FirstSpinUpButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.FirstSpinUpButton.Location = new System.Drawing.Point(138, 21);
			this.FirstSpinUpButton.Margin = new System.Windows.Forms.Padding(2);
			this.FirstSpinUpButton.Name = Resources.StringTable.hsQUYfKccX(8040);
			this.FirstSpinUpButton.Size = new System.Drawing.Size(27, 19);
			this.FirstSpinUpButton.TabIndex = 11;
			this.FirstSpinUpButton.Tag = Resources.StringTable.hsQUYfKccX(8060);
			this.FirstSpinUpButton.Text = Resources.StringTable.hsQUYfKccX(8066);
			this.FirstSpinUpButton.UseVisualStyleBackColor = true;
			//
			//FirstValueBox
			//
			this.FirstValueBox.Location = new System.Drawing.Point(55, 19);
			this.FirstValueBox.Margin = new System.Windows.Forms.Padding(2);
			this.FirstValueBox.Name = Resources.StringTable.hsQUYfKccX(8072);
			this.FirstValueBox.Size = new System.Drawing.Size(81, 21);
			this.FirstValueBox.TabIndex = 4;
			this.FirstValueBox.Text = Resources.StringTable.hsQUYfKccX(8092);
			this.FirstValueBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			//
			//FirstLabel
			//
			this.FirstLabel.AutoSize = true;
			this.FirstLabel.Location = new System.Drawing.Point(8, 21);
			this.FirstLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.FirstLabel.Name = Resources.StringTable.hsQUYfKccX(8100);
			this.FirstLabel.Size = new System.Drawing.Size(41, 12);
			this.FirstLabel.TabIndex = 2;
			this.FirstLabel.Text = Resources.StringTable.hsQUYfKccX(8116);
			//
			//FirstApplyButton
			//
			this.FirstApplyButton.Location = new System.Drawing.Point(96, 69);
			this.FirstApplyButton.Margin = new System.Windows.Forms.Padding(2);
			this.FirstApplyButton.Name = Resources.StringTable.hsQUYfKccX(8126);
			this.FirstApplyButton.Size = new System.Drawing.Size(40, 23);
			this.FirstApplyButton.TabIndex = 6;
			this.FirstApplyButton.Text = Resources.StringTable.hsQUYfKccX(8144);
			this.FirstApplyButton.UseVisualStyleBackColor = true;
			//
			//FirstNameLabel
			//
			this.FirstNameLabel.AutoSize = true;
			this.FirstNameLabel.Location = new System.Drawing.Point(20, 46);
			this.FirstNameLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.FirstNameLabel.Name = Resources.StringTable.hsQUYfKccX(8152);
			this.FirstNameLabel.Size = new System.Drawing.Size(29, 12);
			this.FirstNameLabel.TabIndex = 3;
			this.FirstNameLabel.Text = Resources.StringTable.hsQUYfKccX(8168);
			//
			//FirstSecondaryBox
			//
			this.FirstSecondaryBox.Location = new System.Drawing.Point(55, 44);
			this.FirstSecondaryBox.Margin = new System.Windows.Forms.Padding(2);
			this.FirstSecondaryBox.Name = Resources.StringTable.hsQUYfKccX(8176);
			this.FirstSecondaryBox.Size = new System.Drawing.Size(81, 21);
			this.FirstSecondaryBox.TabIndex = 5;
			this.FirstSecondaryBox.Text = Resources.StringTable.hsQUYfKccX(8196);
			this.FirstSecondaryBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			//
			//FirstCancelButton
			//
			this.FirstCancelButton.Location = new System.Drawing.Point(52, 69);
			this.FirstCancelButton.Margin = new System.Windows.Forms.Padding(2);
			this.FirstCancelButton.Name = Resources.StringTable.hsQUYfKccX(8206);
			this.FirstCancelButton.Size = new System.Drawing.Size(40, 23);
			this.FirstCancelButton.TabIndex = 0;
			this.FirstCancelButton.Text = Resources.StringTable.hsQUYfKccX(8224);
			this.FirstCancelButton.UseVisualStyleBackColor = true;
			//
			//SecondGroup
			//
			this.SecondGroup.Controls.Add(this.SecondSpinButton);
			this.SecondGroup.Controls.Add(this.SecondValueBox);
			this.SecondGroup.Controls.Add(this.SecondLabel);
			this.SecondGroup.Controls.Add(this.SecondApplyButton);
			this.SecondGroup.Controls.Add(this.SecondNameLabel);
			this.SecondGroup.Controls.Add(this.SecondInputBox);
			this.SecondGroup.Controls.Add(this.SecondCancelButton);
			this.SecondGroup.Location = new System.Drawing.Point(3, 168);
			this.SecondGroup.Name = Resources.StringTable.hsQUYfKccX(8232);
			this.SecondGroup.Size = new System.Drawing.Size(175, 99);
			this.SecondGroup.TabIndex = 16;
			this.SecondGroup.TabStop = false;
			this.SecondGroup.Text = Resources.StringTable.hsQUYfKccX(8254);
			//
			//SecondSpinButton
			//
			this.SecondSpinButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.SecondSpinButton.Location = new System.Drawing.Point(138, 23);
			this.SecondSpinButton.Margin = new System.Windows.Forms.Padding(2);
			this.SecondSpinButton.Name = Resources.StringTable.hsQUYfKccX(8260);
			this.SecondSpinButton.Size = new System.Drawing.Size(27, 37);
			this.SecondSpinButton.TabIndex = 8;
			this.SecondSpinButton.Tag = Resources.StringTable.hsQUYfKccX(8280);
			this.SecondSpinButton.Text = Resources.StringTable.hsQUYfKccX(8286);
			this.SecondSpinButton.UseVisualStyleBackColor = true;
			//
			//SecondValueBox
			//
			this.SecondValueBox.Location = new System.Drawing.Point(55, 19);
			this.SecondValueBox.Margin = new System.Windows.Forms.Padding(2);
			this.SecondValueBox.Name = Resources.StringTable.hsQUYfKccX(8292);
			this.SecondValueBox.Size = new System.Drawing.Size(81, 21);
			this.SecondValueBox.TabIndex = 4;
			this.SecondValueBox.Text = Resources.StringTable.hsQUYfKccX(8312);
			this.SecondValueBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			//
			//SecondLabel
			//
			this.SecondLabel.AutoSize = true;
			this.SecondLabel.Location = new System.Drawing.Point(8, 21);
			this.SecondLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.SecondLabel.Name = Resources.StringTable.hsQUYfKccX(8320);
			this.SecondLabel.Size = new System.Drawing.Size(41, 12);
			this.SecondLabel.TabIndex = 2;
			this.SecondLabel.Text = Resources.StringTable.hsQUYfKccX(8336);
			//
			//SecondApplyButton
			//
			this.SecondApplyButton.Location = new System.Drawing.Point(96, 69);
			this.SecondApplyButton.Margin = new System.Windows.Forms.Padding(2);
			this.SecondApplyButton.Name = Resources.StringTable.hsQUYfKccX(8346);
			this.SecondApplyButton.Size = new System.Drawing.Size(40, 23);
			this.SecondApplyButton.TabIndex = 6;
			this.SecondApplyButton.Text = Resources.StringTable.hsQUYfKccX(8364);
			this.SecondApplyButton.UseVisualStyleBackColor = true;
			//
			//SecondNameLabel
			//
			this.SecondNameLabel.AutoSize = true;
			this.SecondNameLabel.Location = new System.Drawing.Point(20, 46);
			this.SecondNameLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.SecondNameLabel.Name = Resources.StringTable.hsQUYfKccX(8372);
			this.SecondNameLabel.Size = new System.Drawing.Size(29, 12);
			this.SecondNameLabel.TabIndex = 3;
			this.SecondNameLabel.Text = Resources.StringTable.hsQUYfKccX(8388);
			//
			//SecondInputBox
			//
			this.SecondInputBox.Location = new System.Drawing.Point(55, 44);
			this.SecondInputBox.Margin = new System.Windows.Forms.Padding(2);
			this.SecondInputBox.Name = Resources.StringTable.hsQUYfKccX(8396);
			this.SecondInputBox.Size = new System.Drawing.Size(81, 21);
			this.SecondInputBox.TabIndex = 5;
			this.SecondInputBox.Text = Resources.StringTable.hsQUYfKccX(8416);
			this.SecondInputBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			//
			//SecondCancelButton
			//
			this.SecondCancelButton.Location = new System.Drawing.Point(52, 69);
			this.SecondCancelButton.Margin = new System.Windows.Forms.Padding(2);
			this.SecondCancelButton.Name = Resources.StringTable.hsQUYfKccX(8426);
			this.SecondCancelButton.Size = new System.Drawing.Size(40, 23);
			this.SecondCancelButton.TabIndex = 0;
			this.SecondCancelButton.Text = Resources.StringTable.hsQUYfKccX(8444);
			this.SecondCancelButton.UseVisualStyleBackColor = true;
			//
			//OuterGroup
			//
			this.OuterGroup.Controls.Add(this.InnerGroup);
			this.OuterGroup.Controls.Add(this.OuterSpinDownButton);
			this.OuterGroup.Controls.Add(this.OuterSpinUpButton);
			this.OuterGroup.Controls.Add(this.OuterValueBox);
			this.OuterGroup.Controls.Add(this.OuterNameLabel);
			this.OuterGroup.Controls.Add(this.OuterApplyButton);
			this.OuterGroup.Controls.Add(this.OuterTitleLabel);
			this.OuterGroup.Controls.Add(this.OuterInputBox);
			this.OuterGroup.Controls.Add(this.OuterCancelButton);
			this.OuterGroup.Location = new System.Drawing.Point(3, 3);
			this.OuterGroup.Name = Resources.StringTable.hsQUYfKccX(8452);
			this.OuterGroup.Size = new System.Drawing.Size(175, 159);
			this.OuterGroup.TabIndex = 15;
			this.OuterGroup.TabStop = false;
			this.OuterGroup.Text = Resources.StringTable.hsQUYfKccX(8474);
			//
			//InnerGroup
			//
			this.InnerGroup.Controls.Add(this.InnerRightButton);
			this.InnerGroup.Controls.Add(this.InnerLeftButton);
			this.InnerGroup.Location = new System.Drawing.Point(10, 97);
			this.InnerGroup.Name = Resources.StringTable.hsQUYfKccX(8482);
			this.InnerGroup.Size = new System.Drawing.Size(155, 56);
			this.InnerGroup.TabIndex = 10;
			this.InnerGroup.TabStop = false;
			this.InnerGroup.Text = Resources.StringTable.hsQUYfKccX(8504);
			//
			//InnerRightButton
			//
			this.InnerRightButton.Location = new System.Drawing.Point(86, 25);
			this.InnerRightButton.Margin = new System.Windows.Forms.Padding(2);
			this.InnerRightButton.Name = Resources.StringTable.hsQUYfKccX(8516);
			this.InnerRightButton.Size = new System.Drawing.Size(51, 23);
			this.InnerRightButton.TabIndex = 10;
			this.InnerRightButton.Text = Resources.StringTable.hsQUYfKccX(8536);
			this.InnerRightButton.UseVisualStyleBackColor = true;
			//
			//InnerLeftButton
			//
			this.InnerLeftButton.Location = new System.Drawing.Point(12, 25);
			this.InnerLeftButton.Margin = new System.Windows.Forms.Padding(2);
			this.InnerLeftButton.Name = Resources.StringTable.hsQUYfKccX(8544);
			this.InnerLeftButton.Size = new System.Drawing.Size(51, 23);
			this.InnerLeftButton.TabIndex = 9;
			this.InnerLeftButton.Text = Resources.StringTable.hsQUYfKccX(8564);
			this.InnerLeftButton.UseVisualStyleBackColor = true;
			//
			//OuterSpinDownButton
			//
			this.OuterSpinDownButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.OuterSpinDownButton.Location = new System.Drawing.Point(138, 46);
			this.OuterSpinDownButton.Margin = new System.Windows.Forms.Padding(2);
			this.OuterSpinDownButton.Name = Resources.StringTable.hsQUYfKccX(8572);
			this.OuterSpinDownButton.Size = new System.Drawing.Size(27, 19);
			this.OuterSpinDownButton.TabIndex = 8;
			this.OuterSpinDownButton.Tag = Resources.StringTable.hsQUYfKccX(8592);
			this.OuterSpinDownButton.Text = Resources.StringTable.hsQUYfKccX(8598);
			this.OuterSpinDownButton.UseVisualStyleBackColor = true;
			//
			//OuterSpinUpButton
			//
			this.OuterSpinUpButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.OuterSpinUpButton.Location = new System.Drawing.Point(138, 21);
			this.OuterSpinUpButton.Margin = new System.Windows.Forms.Padding(2);
			this.OuterSpinUpButton.Name = Resources.StringTable.hsQUYfKccX(8604);
			this.OuterSpinUpButton.Size = new System.Drawing.Size(27, 19);
			this.OuterSpinUpButton.TabIndex = 7;
			this.OuterSpinUpButton.Tag = Resources.StringTable.hsQUYfKccX(8622);
			this.OuterSpinUpButton.Text = Resources.StringTable.hsQUYfKccX(8628);
			this.OuterSpinUpButton.UseVisualStyleBackColor = true;
			//
			//OuterValueBox
			//
			this.OuterValueBox.Location = new System.Drawing.Point(55, 19);
			this.OuterValueBox.Margin = new System.Windows.Forms.Padding(2);
			this.OuterValueBox.Name = Resources.StringTable.hsQUYfKccX(8634);
			this.OuterValueBox.Size = new System.Drawing.Size(81, 21);
			this.OuterValueBox.TabIndex = 4;
			this.OuterValueBox.Text = Resources.StringTable.hsQUYfKccX(8654);
			this.OuterValueBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			//
			//OuterNameLabel
			//
			this.OuterNameLabel.AutoSize = true;
			this.OuterNameLabel.Location = new System.Drawing.Point(8, 21);
			this.OuterNameLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.OuterNameLabel.Name = Resources.StringTable.hsQUYfKccX(8662);
			this.OuterNameLabel.Size = new System.Drawing.Size(41, 12);
			this.OuterNameLabel.TabIndex = 2;
			this.OuterNameLabel.Text = Resources.StringTable.hsQUYfKccX(8678);
			//
			//OuterApplyButton
			//
			this.OuterApplyButton.Location = new System.Drawing.Point(96, 69);
			this.OuterApplyButton.Margin = new System.Windows.Forms.Padding(2);
			this.OuterApplyButton.Name = Resources.StringTable.hsQUYfKccX(8688);
			this.OuterApplyButton.Size = new System.Drawing.Size(40, 23);
			this.OuterApplyButton.TabIndex = 6;
			this.OuterApplyButton.Text = Resources.StringTable.hsQUYfKccX(8706);
			this.OuterApplyButton.UseVisualStyleBackColor = true;
			this.OuterApplyButton.Click += new EventHandler(this.OuterApplyButton_Click);
			//
			//OuterTitleLabel
			//
			this.OuterTitleLabel.AutoSize = true;
			this.OuterTitleLabel.Location = new System.Drawing.Point(20, 46);
			this.OuterTitleLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.OuterTitleLabel.Name = Resources.StringTable.hsQUYfKccX(8714);
			this.OuterTitleLabel.Size = new System.Drawing.Size(29, 12);
			this.OuterTitleLabel.TabIndex = 3;
			this.OuterTitleLabel.Text = Resources.StringTable.hsQUYfKccX(8730);
			//
			//OuterInputBox
			//
			this.OuterInputBox.Location = new System.Drawing.Point(55, 44);
			this.OuterInputBox.Margin = new System.Windows.Forms.Padding(2);
			this.OuterInputBox.Name = Resources.StringTable.hsQUYfKccX(8738);
			this.OuterInputBox.Size = new System.Drawing.Size(81, 21);
			this.OuterInputBox.TabIndex = 5;
			this.OuterInputBox.Text = Resources.StringTable.hsQUYfKccX(8758);
			this.OuterInputBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			//
			//OuterCancelButton
			//
			this.OuterCancelButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.OuterCancelButton.Location = new System.Drawing.Point(52, 69);
			this.OuterCancelButton.Margin = new System.Windows.Forms.Padding(2);
			this.OuterCancelButton.Name = Resources.StringTable.hsQUYfKccX(8770);
			this.OuterCancelButton.Size = new System.Drawing.Size(40, 23);
			this.OuterCancelButton.TabIndex = 0;
			this.OuterCancelButton.Text = Resources.StringTable.hsQUYfKccX(8788);
			this.OuterCancelButton.UseVisualStyleBackColor = true;
			//
			//WideButton
			//
			this.WideButton.Location = new System.Drawing.Point(3, 377);
			this.WideButton.Margin = new System.Windows.Forms.Padding(2);
			this.WideButton.Name = Resources.StringTable.hsQUYfKccX(8796);
			this.WideButton.Size = new System.Drawing.Size(175, 26);
			this.WideButton.TabIndex = 14;
			this.WideButton.Text = Resources.StringTable.hsQUYfKccX(8814);
			this.WideButton.UseVisualStyleBackColor = true;
			//
			//MouldControl
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ArrowGroup);
			this.Controls.Add(this.BottomRightButton);
			this.Controls.Add(this.BottomLeftButton);
			this.Controls.Add(this.FirstGroup);
			this.Controls.Add(this.SecondGroup);
			this.Controls.Add(this.OuterGroup);
			this.Controls.Add(this.WideButton);
			this.Name = Resources.StringTable.hsQUYfKccX(8832);
			this.Size = new System.Drawing.Size(206, 493);
			this.ArrowGroup.ResumeLayout(false);
			this.FirstGroup.ResumeLayout(false);
			this.FirstGroup.PerformLayout();
			this.SecondGroup.ResumeLayout(false);
			this.SecondGroup.PerformLayout();
			this.OuterGroup.ResumeLayout(false);
			this.OuterGroup.PerformLayout();
			this.InnerGroup.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		internal System.Windows.Forms.GroupBox ArrowGroup;
		internal System.Windows.Forms.Button ArrowRightButton;
		internal System.Windows.Forms.Button ArrowCenterButton;
		internal System.Windows.Forms.Button ArrowLeftButton;
		internal System.Windows.Forms.Button BottomRightButton;
		internal System.Windows.Forms.Button BottomLeftButton;
		internal System.Windows.Forms.GroupBox FirstGroup;
		internal System.Windows.Forms.Button FirstSpinDownButton;
		internal System.Windows.Forms.Button FirstSpinUpButton;
		internal System.Windows.Forms.TextBox FirstValueBox;
		internal System.Windows.Forms.Label FirstLabel;
		internal System.Windows.Forms.Button FirstApplyButton;
		internal System.Windows.Forms.Label FirstNameLabel;
		internal System.Windows.Forms.TextBox FirstSecondaryBox;
		internal System.Windows.Forms.Button FirstCancelButton;
		internal System.Windows.Forms.GroupBox SecondGroup;
		internal System.Windows.Forms.Button SecondSpinButton;
		internal System.Windows.Forms.TextBox SecondValueBox;
		internal System.Windows.Forms.Label SecondLabel;
		internal System.Windows.Forms.Button SecondApplyButton;
		internal System.Windows.Forms.Label SecondNameLabel;
		internal System.Windows.Forms.TextBox SecondInputBox;
		internal System.Windows.Forms.Button SecondCancelButton;
		internal System.Windows.Forms.GroupBox OuterGroup;
		internal System.Windows.Forms.GroupBox InnerGroup;
		internal System.Windows.Forms.Button InnerRightButton;
		internal System.Windows.Forms.Button InnerLeftButton;
		internal System.Windows.Forms.Button OuterSpinDownButton;
		internal System.Windows.Forms.Button OuterSpinUpButton;
		internal System.Windows.Forms.TextBox OuterValueBox;
		internal System.Windows.Forms.Label OuterNameLabel;
		internal System.Windows.Forms.Button OuterApplyButton;
		internal System.Windows.Forms.Label OuterTitleLabel;
		internal System.Windows.Forms.TextBox OuterInputBox;
		internal System.Windows.Forms.Button OuterCancelButton;
		internal System.Windows.Forms.Button WideButton;
		private IContainer components;
	}
}
