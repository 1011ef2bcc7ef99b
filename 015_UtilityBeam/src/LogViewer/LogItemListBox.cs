/*
 * Owner-drawn list box that paints each LogListBoxItem as one row showing its log entry's text.
 * Rows whose item has a GarvoriaModel get a full-row fill with centered text, and the mouse shows
 * a hand cursor over them. Other rows get a white fill, a 5-pixel colored strip and left-aligned
 * text. Items must be LogListBoxItem, because both drawing and mouse handling cast them without
 * checks.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using App.Logging.Model;
using UtilityBeam;

namespace LogViewer
{
	
	internal class LogItemListBox : ListBox
	{
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool showMarker;

		
		public bool ShowMarker
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.showMarker;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.showMarker = value;
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogItemListBox()
		{
			// OwnerDrawFixed gives every row the same height and sends all row painting through
			// OnDrawItem.
			this.DrawMode = DrawMode.OwnerDrawFixed;
		}

		
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnDrawItem(DrawItemEventArgs a)
		{
			if (this.Items == null || this.Items.Count == 0)
			{
				return;
			}
			a.DrawBackground();
			a.DrawFocusRectangle();
			// The background and focus rectangle are already painted before this check, so an
			// index of -1 still gets them but no text.
			bool noIndex = a.Index == -1;
			if (noIndex)
			{
				return;
			}
			Graphics graphics = a.Graphics;
			Rectangle bounds = a.Bounds;
			LogListBoxItem item = (LogListBoxItem)this.Items[a.Index];
			LogEntry logEntry = item.GetLogEntry();
			string text = logEntry.ToString();
			// Font family names come from the string table; a selected model row switches to a
			// second family at 13pt instead of 12pt.
			Font font = new Font(StringResources.StringTable.GetString2(12688), 12f);
			bool hasModel = item.GarvoriaModel != null;
			if (hasModel)
			{
				Brush brush = Brushes.SkyBlue;
				bool selected = (a.State & DrawItemState.Selected) == DrawItemState.Selected;
				if (selected)
				{
					brush = Brushes.YellowGreen;
					font = new Font(StringResources.StringTable.GetString2(12696), 13f);
				}
				Rectangle rectangle = new Rectangle(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
				graphics.FillRectangle(brush, rectangle);
				// ShowMarker appends a suffix from the string table, and only on model rows.
				TextRenderer.DrawText(graphics, text + (this.ShowMarker ? StringResources.StringTable.GetString2(12704) : ""), font, new Rectangle(bounds.Left + 5, bounds.Top, bounds.Width, bounds.Height), Color.Black, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			}
			else
			{
				Rectangle rectangle = new Rectangle(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
				graphics.FillRectangle(Brushes.White, rectangle);
				// This strip is 5 pixels wide, which is why the text rectangle starts at Left + 5.
				Rectangle rectangle2 = new Rectangle(bounds.Left, bounds.Top, 5, bounds.Height);
				graphics.FillRectangle(logEntry.GetBrush(), rectangle2);
				TextRenderer.DrawText(graphics, text, font, new Rectangle(bounds.Left + 5, bounds.Top, bounds.Width, bounds.Height), Color.Black, TextFormatFlags.VerticalCenter);
			}
		}

		
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnMouseMove(MouseEventArgs a)
		{
			base.OnMouseMove(a);
			// IndexFromPoint returns -1 when the point is over no item, such as the empty area
			// below the last row.
			int num = base.IndexFromPoint(a.Location);
			if (num == -1)
			{
				this.Cursor = Cursors.Default;
				return;
			}
			LogListBoxItem item = (LogListBoxItem)this.Items[num];
			bool hasModel = item.GarvoriaModel != null;

			if (hasModel) this.Cursor = Cursors.Hand;
			else this.Cursor = Cursors.Default;
		}
	}
}
