// Stand-in for the outside push-panel library XPanel (assembly XPushPanel, not on any registry), written from its
// callers in 008_BasePlate: a column of items, each a caption bar over a page of controls. A click on a caption
// opens or closes the page; an open page is PanelHeight tall, and the last open page fills the space left.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace XPanel
{
    public class PushPanel : Panel, ISupportInitialize
    {
        public PushPanel()
        {
            Items = new PushPanelItemCollection(this);
        }

        public PushPanelItemCollection Items { get; }

        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ResumeLayout(true);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int lastOpen = -1, used = 0;
            for (int i = 0; i < Items.Count; i++)
            {
                PushPanelItem item = Items[i];
                if (!item.Visible)
                {
                    continue;
                }
                used += PushPanelItem.CaptionHeight + (item.Open ? item.PanelHeight : 0);
                if (item.Open)
                {
                    lastOpen = i;
                }
            }
            int spare = Math.Max(0, ClientSize.Height - used);
            int y = 0;
            for (int i = 0; i < Items.Count; i++)
            {
                PushPanelItem item = Items[i];
                if (!item.Visible)
                {
                    continue;
                }
                int height = PushPanelItem.CaptionHeight + (item.Open ? item.PanelHeight : 0) + (i == lastOpen ? spare : 0);
                item.SetBounds(0, y, ClientSize.Width, height);
                y += height;
            }
        }
    }

    public class PushPanelItemCollection : Collection<PushPanelItem>
    {
        private readonly PushPanel _owner;

        internal PushPanelItemCollection(PushPanel owner)
        {
            _owner = owner;
        }

        public void AddRange(PushPanelItem[] items)
        {
            foreach (PushPanelItem item in items)
            {
                Add(item);
            }
        }

        /// <summary>Adds a new item whose page holds the control.</summary>
        public PushPanelItem AddItemControl(Control control, string text, bool open, Image image)
        {
            PushPanelItem item = new PushPanelItem { Text = text, ImageA = image, Open = open, PanelHeight = control.Height };
            item.AddControl(control);
            Add(item);
            return item;
        }

        protected override void InsertItem(int index, PushPanelItem item)
        {
            base.InsertItem(index, item);
            _owner.Controls.Add(item);
            _owner.PerformLayout();
        }

        protected override void RemoveItem(int index)
        {
            _owner.Controls.Remove(this[index]);
            base.RemoveItem(index);
            _owner.PerformLayout();
        }
    }

    public class PushPanelItem : Panel
    {
        internal const int CaptionHeight = 24;
        private int _panelHeight;
        private bool _open = true;

        public PushPanelItem()
        {
            Padding = new Padding(0, CaptionHeight, 0, 0);
            CaptionFont = Font;
            TextAlign = ContentAlignment.MiddleLeft;
            DoubleBuffered = true;
        }

        public Font CaptionFont { get; set; }

        /// <summary>The caption's image.</summary>
        public Image ImageA { get; set; }

        public ContentAlignment TextAlign { get; set; }

        /// <summary>The height of the page when it is open.</summary>
        public int PanelHeight
        {
            get { return _panelHeight; }
            set { _panelHeight = Math.Max(0, value); Parent?.PerformLayout(); }
        }

        public bool Open
        {
            get { return _open; }
            set { _open = value; Parent?.PerformLayout(); }
        }

        /// <summary>Puts the control on the page, filling it.</summary>
        public void AddControl(Control control)
        {
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            Parent?.PerformLayout();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Y < CaptionHeight)
            {
                Open = !Open;
            }
            base.OnMouseClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle caption = new Rectangle(0, 0, Width, CaptionHeight);
            ControlPaint.DrawButton(e.Graphics, caption, ButtonState.Flat);
            int left = 4;
            if (ImageA != null)
            {
                e.Graphics.DrawImage(ImageA, new Rectangle(left, (CaptionHeight - 16) / 2, 16, 16));
                left += 20;
            }
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis
                | (TextAlign == ContentAlignment.MiddleCenter ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
            TextRenderer.DrawText(e.Graphics, (_open ? "▾ " : "▸ ") + Text, CaptionFont, new Rectangle(left, 0, Width - left - 4, CaptionHeight), ForeColor, flags);
        }
    }
}
