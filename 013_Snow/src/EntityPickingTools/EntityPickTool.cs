/*
 * Waits for one click that hits an entity passing the filter, then stores that entity, the click
 * pixel and its model point in the shared result with OK status and ends the tool. Initialization
 * must run first to show the prompt and set the cursor. A click that hits nothing leaves the tool
 * waiting. Right click or typed text also ends the tool, and non-blank text marks the result as a
 * keyword.
 */
namespace EntityPickingTools
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Drawing;
	using PointPickingTools;
	using Snow;
	using Snow.Bounds;
	internal class EntityPickTool : Snow.ToolBase
	{
		internal Func<Snow.Entity, bool> entityFilter;

		internal Snow.PromptEntityResult entityResult;

		internal string prompt;

		public EntityPickTool(Snow.PromptEntityResult result, string prompt, Func<Snow.Entity, bool> filter)
		{
			this.entityResult = result;
			this.entityFilter = filter;
			this.prompt = prompt;
		}

		public override bool Initialization()
		{
			// When the prompt starts with the looked-up string, its first character is dropped
			// before display and the current selection is kept.
			if (this.prompt.StartsWith(StringTable.StringLookup.kKFohySiAA(4754)))
			{
				this.prompt = this.prompt.Substring(1);
				CommandState.SetKeepSelection(true);
			}
			this.Doc.SetMouseString3(this.prompt);
			this.Doc.SetCursorMode(2);
			return true;
		}

		public override void LMouseDown(System.Drawing.Point location)
		{
			// The hit box is a square reaching PickBoxHalfSide pixels from the click on each side. For
			// example, a click at (50,50) with 3 gives a box from (47,47) to (53,53).
			System.Drawing.Point corner1 = new System.Drawing.Point(location.X - this.Doc.PickBoxHalfSide, location.Y - this.Doc.PickBoxHalfSide);
			System.Drawing.Point corner2 = new System.Drawing.Point(location.X + this.Doc.PickBoxHalfSide, location.Y + this.Doc.PickBoxHalfSide);
			// Only entities accepted by entityFilter come back, and when several fall in the box
			// the first one in the list becomes the picked entity.
			List<Snow.Entity> list = this.Doc.PickEntities(false, true, new IntRectangle(corner1, corner2), this.entityFilter, false);
			if (list.Count > 0)
			{
				// The hits join the document's selection before the result is filled in.
				this.Doc.AddSelection(list, false);
				this.entityResult.pixel = location;
				this.entityResult.point = this.Doc.GetPoint(location);
				this.entityResult.entity = list[0];
				this.entityResult.status = Snow.PromptStatus.OK;
				// Status becomes OK only on a hit; right click ends the tool with the status left
				// as it was.
				this.Doc.SwitchTool(null);
			}
		}

		public override void RMouseDown(System.Drawing.Point location)
		{
			this.Doc.SwitchTool(null);
		}

		public override void LoseFocus()
		{
			this.entityResult.EndPrompt();
		}

		public override void InputString(string text)
		{
			// Blank or whitespace text still ends the tool but leaves the status unchanged.
			if (!string.IsNullOrWhiteSpace(text))
			{
				this.entityResult.status = Snow.PromptStatus.Keyword;
				this.entityResult.typedText = text;
			}
			this.Doc.SwitchTool(null);
		}
	}
}
