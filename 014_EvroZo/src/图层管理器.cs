/*
 * A modal dialog that asks for a name in a text box and returns it through the public Layer field.
 * The OK button trims the text, caps it at ten characters, stores it in Layer and closes with
 * DialogResult.OK. The cancel button closes with DialogResult.Cancel and leaves Layer unchanged.
 * Callers read Layer after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using uUaNwuWZY1owP5yHHgl;

namespace EvroZo
{
	public class 图层管理器 : Form
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public 图层管理器()
		{
			AVqBJqWdwvkKdKly2qf.T4i3pNjzd37CC();
			// Starts empty so a cancelled dialog hands the caller an empty string, not null.
			this.Layer = "";
			this.InitializeComponent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Button2_Click(object sender, EventArgs e)
		{
			this.Layer = this.TextBox1.Text.Trim();
			// Trimmed first, so surrounding spaces never count toward the ten; the guard keeps
			// Substring from throwing on shorter names. Example: "  abcdefghijkl " becomes
			// "abcdefghij".
			if (this.Layer.Length > 10)
			{
				this.Layer = this.Layer.Substring(0, 10);
			}
			this.DialogResult = DialogResult.OK;
			base.Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Button3_Click(object sender, EventArgs e)
		{
			// Layer is not touched here, so callers should check DialogResult before trusting it.
			this.DialogResult = DialogResult.Cancel;
			base.Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The two buttons share a two-column, half-width table anchored to the bottom, left and
		/// right edges.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			this.Label2 = new Label();
			this.TableLayoutPanel1 = new TableLayoutPanel();
			this.Button2 = new Button();
			this.Button3 = new Button();
			this.TextBox1 = new TextBox();
			this.TableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			this.Label2.AutoSize = true;
			this.Label2.Location = new Point(29, 28);
			this.Label2.Name = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(19890);
			this.Label2.Size = new Size(53, 12);
			this.Label2.TabIndex = 0;
			this.Label2.Text = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(19906);
			this.TableLayoutPanel1.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.TableLayoutPanel1.ColumnCount = 2;
			this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
			this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
			this.TableLayoutPanel1.Controls.Add(this.Button2, 0, 0);
			this.TableLayoutPanel1.Controls.Add(this.Button3, 1, 0);
			this.TableLayoutPanel1.Location = new Point(167, 70);
			this.TableLayoutPanel1.Name = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(19918);
			this.TableLayoutPanel1.RowCount = 1;
			this.TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
			this.TableLayoutPanel1.Size = new Size(161, 27);
			this.TableLayoutPanel1.TabIndex = 2;
			this.Button2.Anchor = AnchorStyles.None;
			this.Button2.Location = new Point(6, 3);
			this.Button2.Name = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(19956);
			this.Button2.Size = new Size(67, 21);
			this.Button2.TabIndex = 0;
			this.Button2.Text = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(19978);
			this.Button2.Click += new EventHandler(this.Button2_Click);
			this.Button3.Anchor = AnchorStyles.None;
			this.Button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Button3.Location = new Point(87, 3);
			this.Button3.Name = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(19986);
			this.Button3.Size = new Size(67, 21);
			this.Button3.TabIndex = 1;
			this.Button3.Text = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(20016);
			this.Button3.Click += new EventHandler(this.Button3_Click);
			this.TextBox1.Font = new Font(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(20024), 12f);
			this.TextBox1.Location = new Point(88, 21);
			this.TextBox1.Name = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(20032);
			this.TextBox1.Size = new Size(240, 26);
			this.TextBox1.TabIndex = 3;
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new Size(361, 109);
			base.Controls.Add(this.TextBox1);
			base.Controls.Add(this.TableLayoutPanel1);
			base.Controls.Add(this.Label2);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(20052);
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(20066);
			this.TableLayoutPanel1.ResumeLayout(false);
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		/// <summary>
		/// Holds at most ten characters once OK has been pressed.
		/// </summary>
		public string Layer;

		private IContainer components;

		private Label Label2;

		internal TableLayoutPanel TableLayoutPanel1;

		internal Button Button2;

		internal Button Button3;

		private TextBox TextBox1;
	}
}
