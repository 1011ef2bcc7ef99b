using System;
using System.Drawing;
using System.Windows.Forms;

namespace Plus
{
	/// <summary>
	/// Edits a rule list, one rule per line. The caption shows the label format the rules feed,
	/// the hint explains the codes, and the example shows a full rule list. IsEdit is set when the
	/// list is confirmed with OK and differs from the one given.
	/// </summary>
	public class ScopeForm : Form
	{
		public bool IsEdit;

		private readonly TextBox data;

		private readonly string original;

		public ScopeForm(string format, string hint, string example, Point location, string rules)
		{
			StartPosition = FormStartPosition.Manual;
			Location = location;
			Text = format;
			ClientSize = new Size(360, 320);
			original = rules ?? "";
			Label hintLabel = new Label { Text = hint, Dock = DockStyle.Top, Height = 36 };
			TextBox exampleBox = new TextBox { Text = example.Replace("\n", "\r\n"), Multiline = true, ReadOnly = true, Dock = DockStyle.Top, Height = 90, ScrollBars = ScrollBars.Vertical };
			data = new TextBox { Text = original.Replace("\n", "\r\n"), Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true };
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Controls.Add(data);
			Controls.Add(exampleBox);
			Controls.Add(hintLabel);
			Controls.Add(ok);
			AcceptButton = null;
			FormClosing += delegate
			{
				IsEdit = DialogResult == DialogResult.OK && DataString() != original;
			};
		}

		/// <summary>The rules as lines joined by \n, blank lines and outer spaces removed.</summary>
		public string DataString()
		{
			string[] lines = data.Text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < lines.Length; i++) lines[i] = lines[i].Trim();
			return string.Join("\n", Array.FindAll(lines, l => l.Length > 0));
		}
	}
}
