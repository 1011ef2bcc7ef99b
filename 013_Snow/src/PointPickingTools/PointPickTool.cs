/*
 * Asks for one point and follows the mouse until it is given. A left click stores the point from
 * FindPoint with the click pixel and OK status, sets the document's base point to it, and ends the
 * tool. A start point given to a constructor becomes a rubber-line jig, or a caller's jig is used
 * as given. Initialization copies that jig's base point into the document, or clears it when there
 * is no jig. A key press ends the prompt with Keyword status, or with Cancel for Escape. Typed
 * text also ends it with Keyword status, the pointer pixel and the ending key.
 */
namespace PointPickingTools
{
	using System;
	using Grand;
	using System.Windows.Forms;
	using Snow;
	using System.Drawing;
	internal class PointPickTool : Snow.ToolBase
	{
		internal Snow.PromptPointResult PointResult;

		private string prompt;

		private Snow.Entity entity;

		private Action<Snow.Entity, Grand.Point3d> entityAction;

		private Action<Snow.SnowDraw, Grand.Point3d> drawAction;

		/// <summary>
		/// Pixel position at the last redraw, against which MouseMove measures how far the pointer
		/// has moved.
		/// </summary>
		private System.Drawing.Point lastMousePosition = new System.Drawing.Point(0, 0);

		public PointPickTool(Snow.PromptPointResult result, string prompt, Point3d? pt)
		{
			this.PointResult = result;
			this.prompt = prompt;
			if (pt.HasValue)
			{
				// The rubber line starts at the given point.
				this.CursorJig = new Snow.RubberLineJig(pt, pt.Value);
			}
		}

		public PointPickTool(Snow.PromptPointResult result, string prompt, Snow.DrawJig jig)
		{
			this.PointResult = result;
			this.prompt = prompt;
			this.CursorJig = jig;
		}

		public PointPickTool(Snow.PromptPointResult result, string prompt, Point3d basePoint, Action<Snow.SnowDraw, Point3d> drawAction)
		{
			this.PointResult = result;
			this.prompt = prompt;
			this.drawAction = drawAction;
		}

		public PointPickTool(Snow.PromptPointResult result, string prompt, Snow.Entity entity, Action<Snow.Entity, Point3d> entityAction)
		{
			this.PointResult = result;
			this.prompt = prompt;
			this.entity = entity;
			this.entityAction = entityAction;
		}

		public PointPickTool(Snow.PromptPointResult result, string prompt)
		{
			this.PointResult = result;
			this.prompt = prompt;
			this.entity = null;
			this.entityAction = null;
		}

		public override bool Initialization()
		{
			this.Doc.SetCursorMode(1);
			if (this.CursorJig != null)
			{
				this.Doc.BasePoint = this.CursorJig.BasePoint;
			}
			else
			{
				this.Doc.BasePoint = null;
			}
			this.Doc.SetMouseString3(this.prompt);
			this.Doc.TakesInput = true;
			return true;
		}

		internal override void OnKeyDown(Keys key)
		{
			this.PointResult.endKey = key;
			// Escape cancels, and any other key ends the prompt as a keyword with the key kept in
			// endKey for the caller.
			this.PointResult.status = ((key != Keys.Escape) ? Snow.PromptStatus.Keyword : Snow.PromptStatus.Cancel);
			this.Doc.SwitchTool(null);
		}

		public override void LMouseDown(System.Drawing.Point location)
		{
			// The stored point comes from FindPoint, not from a conversion of location.
			this.PointResult.point = this.Doc.FindPoint();
			this.PointResult.pixel = location;
			this.Doc.BasePoint = this.PointResult.point;
			this.PointResult.status = Snow.PromptStatus.OK;
			this.Doc.SwitchTool(null);
		}

		public override void RMouseDown(System.Drawing.Point location)
		{
			// Right click clears the base point and ends the tool without touching the status.
			this.Doc.BasePoint = null;
			this.Doc.SwitchTool(null);
		}

		public override void MouseMove(System.Drawing.Point location)
		{
			// The result keeps the latest cursor point while the mouse moves, not only on a click.
			this.PointResult.point = this.Doc.FindPoint();
			// A redraw happens only after a move of more than 5 pixels on either axis. With the
			// last redraw at (100,100), moving to (104,103) skips it, and moving to (106,100)
			// redraws and becomes the new reference.
			if (System.Math.Abs(this.lastMousePosition.X - location.X) > 5 || System.Math.Abs(this.lastMousePosition.Y - location.Y) > 5)
			{
				this.lastMousePosition = location;
				this.Doc.Redraw();
			}
		}

		public override void LoseFocus()
		{
			this.PointResult.EndPrompt();
		}

		public override void InputString(string text)
		{
			// Text has no click location, so the pixel is taken from the current mouse position in
			// client coordinates.
			this.PointResult.pixel = this.Doc.PointToClient(Control.MousePosition);
			this.PointResult.status = Snow.PromptStatus.Keyword;
			this.PointResult.typedText = text;
			// The key that handed the text on is the key that ended the prompt (Space or Enter on an empty line).
			this.PointResult.endKey = this.Doc.InputKey;
			this.Doc.SwitchTool(null);
		}
	}
}
