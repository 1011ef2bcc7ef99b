/*
 * Builds a selection of many entities from single clicks and box drags, then hands the document's
 * selection back on right click. A click that hits an entity adds it. A click on empty space
 * starts a BoundsJig anchored at that model point, and the next click closes the box. Whether
 * CursorJig is null tells which of the two states the tool is in, so each left click either picks
 * or finishes a box. Typed text ends the prompt, and non-blank text gives a keyword.
 */
namespace EntitySelectionTools
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;
	using PointPickingTools;
	using Snow;
	using Snow.Bounds;
	internal class EntitySelectTool : Snow.ToolBase
	{
		internal Func<Snow.Entity, bool> entityFilter;

		internal Snow.PromptEntitySResult selectionResult;

		internal string prompt;

		public EntitySelectTool(Snow.PromptEntitySResult result, string prompt, Func<Snow.Entity, bool> filter)
		{
			this.selectionResult = result;
			this.entityFilter = filter;
			this.prompt = prompt;
		}

		public override bool Initialization()
		{
			// A prompt starting with the looked-up string loses its first character and keeps the
			// current selection.
			if (this.prompt.StartsWith(StringTable.StringLookup.kKFohySiAA(4760)))
			{
				this.prompt = this.prompt.Substring(1);
				CommandState.SetKeepSelection(true);
			}
			this.Doc.SetMouseString3(this.prompt);
			this.Doc.SetCursorMode(2);
			this.Doc.TakesInput = true;
			return true;
		}

		public override void LMouseDown(System.Drawing.Point location)
		{
			// With no jig the click is a single pick, otherwise it is the second corner of a box.
			if (this.CursorJig == null)
			{
				System.Drawing.Point corner1 = new System.Drawing.Point(location.X - this.Doc.PickBoxHalfSide, location.Y - this.Doc.PickBoxHalfSide);
				System.Drawing.Point corner2 = new System.Drawing.Point(location.X + this.Doc.PickBoxHalfSide, location.Y + this.Doc.PickBoxHalfSide);
				List<Snow.Entity> list = this.Doc.PickEntities(false, true, new IntRectangle(corner1, corner2), this.entityFilter, false);
				if (list.Count > 0)
				{
					this.Doc.AddSelection(list, true);
				}
				else
				{
					// An empty-space click anchors the box, and the cursor stays in mode 0 until
					// the box is closed.
					this.CursorJig = new Snow.BoundsJig(this.Doc.GetPoint(location));
					this.Doc.SetCursorMode(0);
				}
			}
			else
			{
				Grand.Point3d pt2 = this.Doc.GetPoint(location);
				Snow.BoundsJig bj = this.CursorJig as Snow.BoundsJig;
				IntRectangle rect = new IntRectangle(this.Doc.FormPoint(pt2), this.Doc.FormPoint(bj.Point));
				// The first argument is true when the anchor lies left of the second corner, so
				// the two drag directions call PickEntities differently; an anchor at X 10 and a
				// second corner at X 40 gives true.
				List<Snow.Entity> list2 = this.Doc.PickEntities(bj.Point.X < pt2.X, false, rect, this.entityFilter, false);
				if (list2.Count > 0)
				{
					this.Doc.AddSelection(list2, true);
				}
				// Clearing the jig puts the tool back into single-pick mode whether or not the box
				// caught anything.
				this.CursorJig = null;
				this.Doc.SetCursorMode(2);
			}
			this.Doc.Draw();
		}

		public override void RMouseDown(System.Drawing.Point location)
		{
			// With nothing selected the status is left as it was and the tool simply ends.
			if (this.Doc.SeleEntityS.Count > 0)
			{
				this.selectionResult.entities = this.Doc.SeleEntityS.ToArray();
				this.selectionResult.status = Snow.PromptStatus.OK;
			}
			this.Doc.SwitchTool(null);
		}

		public override void LoseFocus()
		{
			this.selectionResult.EndPrompt();
		}

		public override void InputString(string text)
		{
			if (!string.IsNullOrWhiteSpace(text))
			{
				this.selectionResult.status = Snow.PromptStatus.Keyword;
				this.selectionResult.typedText = text;
			}
			this.Doc.SwitchTool(null);
		}
	}
}
