/*
 * Collects one line of typed text. Initialization shows the prompt and turns document input on.
 * InputString stores non-blank text with OK status and ends the tool, and right click ends it with
 * status None. LoseFocus calls EndPrompt and turns input off again.
 */
namespace TextInputTools
{
	using System.Drawing;
	using System.Windows.Forms;
	using Snow;
	using Grand;
	internal class TextInputTool : Snow.ToolBase
	{
		private Snow.PromptInputString inputResult;

		private string prompt;

		public TextInputTool(Snow.PromptInputString result, string prompt)
		{
			this.inputResult = result;
			this.prompt = prompt;
		}

		public override bool Initialization()
		{
			this.Doc.SetMouseString3(this.prompt);
			this.Doc.SetCursorMode(1);
			this.Doc.TakesInput = true;
			return true;
		}

		/// <summary>
		/// Left clicks are ignored while this tool waits for text.
		/// </summary>
		public override void LMouseDown(System.Drawing.Point location)
		{
		}

		public override void RMouseDown(System.Drawing.Point location)
		{
			this.inputResult.status = Snow.PromptStatus.None;
			this.Doc.SwitchTool(null);
		}

		public override void LoseFocus()
		{
			this.inputResult.EndPrompt();
			this.Doc.TakesInput = false;
		}

		public override void InputString(string text)
		{
			// Blank text ends the tool with the status left as it was.
			if (!string.IsNullOrWhiteSpace(text))
			{
				this.inputResult.status = Snow.PromptStatus.OK;
				this.inputResult.typedText = text;
			}
			this.Doc.SwitchTool(null);
		}

		internal override void SetPromptStatus(int status)
		{
			// The integer is cast without a check that it names a defined PromptStatus value.
			this.inputResult.status = (Snow.PromptStatus)status;
		}
	}
}
