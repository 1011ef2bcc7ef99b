// Stand-in for the outside ribbon library OfficeToolStrip (not on any registry), written from its callers in
// 008_BasePlate. The ribbon keeps the model (tabs, panels, items) the callers build and shows it with plain
// WinForms controls: a TabControl with one page per tab, each panel a GroupBox of item controls.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace OfficeToolStrip
{
    public enum RibbonElementSizeMode { None, Compact, Medium, Large }

    public enum RibbonOrbStyle { Office_2007, Office_2010 }

    /// <summary>A collection that tells its owner when its content changes.</summary>
    public class RibbonCollection<T> : Collection<T>
    {
        private readonly Action<T> _added;
        private readonly Action _changed;

        internal RibbonCollection(Action<T> added, Action changed)
        {
            _added = added;
            _changed = changed;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            _added?.Invoke(item);
            _changed?.Invoke();
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            _added?.Invoke(item);
            _changed?.Invoke();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _changed?.Invoke();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _changed?.Invoke();
        }
    }

    /// <summary>The orb's drop-down; the stand-in draws no orb, so it only keeps its settings.</summary>
    public class RibbonOrbDropDown : Control
    {
        public int BorderRoundness { get; set; }
    }

    /// <summary>The quick access toolbar; the stand-in draws none, so it only keeps its caption.</summary>
    public class RibbonQuickAccessToolbar
    {
        public string Text { get; set; }
    }

    public class Ribbon : Control
    {
        private readonly TabControl _tabControl = new TabControl();
        private readonly ToolTip _toolTip = new ToolTip();
        private RibbonTab _activeTab;
        private bool _rebuildPending;

        public Ribbon()
        {
            Tabs = new RibbonCollection<RibbonTab>(t => t.Owner = this, RequestRebuild);
            OrbDropDown = new RibbonOrbDropDown();
            QuickAcessToolbar = new RibbonQuickAccessToolbar();
            Dock = DockStyle.Top;
            Height = 107;
            _tabControl.Dock = DockStyle.Fill;
            _tabControl.SelectedIndexChanged += (s, e) =>
            {
                if (_tabControl.SelectedTab != null)
                {
                    _activeTab = (RibbonTab)_tabControl.SelectedTab.Tag;
                }
            };
            Controls.Add(_tabControl);
        }

        public RibbonCollection<RibbonTab> Tabs { get; }

        public RibbonTab ActiveTab
        {
            get { return _activeTab; }
            set
            {
                _activeTab = value;
                foreach (TabPage page in _tabControl.TabPages)
                {
                    if (page.Tag == value)
                    {
                        _tabControl.SelectedTab = page;
                    }
                }
            }
        }

        // Orb, caption bar and quick access toolbar are not drawn by the stand-in; their settings are kept.
        public RibbonOrbDropDown OrbDropDown { get; }
        public RibbonQuickAccessToolbar QuickAcessToolbar { get; }
        public Image OrbImage { get; set; }
        public RibbonOrbStyle OrbStyle { get; set; }
        public bool OrbVisible { get; set; }
        public bool CaptionBarVisible { get; set; }
        public Padding TabsMargin { get; set; }

        /// <summary>A minimized ribbon shows only its tab headers.</summary>
        public bool Minimized
        {
            get { return _minimized; }
            set
            {
                if (value == _minimized)
                {
                    return;
                }
                _minimized = value;
                if (value)
                {
                    _expandedHeight = Height;
                }
                Height = value ? _tabControl.ItemSize.Height + 4 : _expandedHeight;
            }
        }
        private bool _minimized;
        private int _expandedHeight;

        internal ToolTip ToolTip => _toolTip;

        /// <summary>Structure changes are shown together, once the current message is handled.</summary>
        internal void RequestRebuild()
        {
            if (_rebuildPending || !IsHandleCreated)
            {
                return;
            }
            _rebuildPending = true;
            BeginInvoke(new Action(Rebuild));
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Rebuild();
        }

        private void Rebuild()
        {
            _rebuildPending = false;
            RibbonTab active = _activeTab;
            _tabControl.SuspendLayout();
            while (_tabControl.TabPages.Count > 0)
            {
                TabPage old = _tabControl.TabPages[0];
                _tabControl.TabPages.RemoveAt(0);
                old.Dispose();
            }
            foreach (RibbonTab tab in Tabs)
            {
                _tabControl.TabPages.Add(tab.CreateView());
            }
            _tabControl.ResumeLayout();
            ActiveTab = active ?? (Tabs.Count > 0 ? Tabs[0] : null);
        }
    }

    public class RibbonTab
    {
        private string _text;
        internal TabPage View;

        public RibbonTab()
        {
            Panels = new RibbonCollection<RibbonPanel>(p => p.OwnerTab = this, () => Owner?.RequestRebuild());
        }

        public RibbonTab(string text) : this()
        {
            _text = text;
        }

        public Ribbon Owner { get; internal set; }

        public RibbonCollection<RibbonPanel> Panels { get; }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                if (View != null)
                {
                    View.Text = value;
                }
            }
        }

        internal TabPage CreateView()
        {
            View = new TabPage(_text ?? "") { Tag = this };
            FlowLayoutPanel flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true, Padding = Padding.Empty };
            foreach (RibbonPanel panel in Panels)
            {
                flow.Controls.Add(panel.CreateView());
            }
            View.Controls.Add(flow);
            return View;
        }
    }

    public class RibbonPanel
    {
        private const int Rows = 3;
        private const int RowHeight = 21;
        private const int Top = 14;

        public RibbonPanel()
        {
            Items = new RibbonCollection<RibbonItem>(i => i.OwnerPanel = this, () => OwnerTab?.Owner?.RequestRebuild());
            Text = "";
        }

        public RibbonPanel(string text) : this()
        {
            Text = text;
        }

        public string Text { get; set; }

        public RibbonCollection<RibbonItem> Items { get; }

        public RibbonTab OwnerTab { get; internal set; }

        /// <summary>Background of the panel; Color.Empty keeps the default.</summary>
        public Color Color { get; set; }

        /// <summary>
        /// Lays the items out in columns as a ribbon does: a large item takes a column of its own, the others stack
        /// three to a column, and a separator closes the column.
        /// </summary>
        internal Control CreateView()
        {
            GroupBox box = new GroupBox { Text = Text ?? "", Height = Top + Rows * RowHeight + 3, Margin = new Padding(2, 0, 2, 0) };
            if (!Color.IsEmpty)
            {
                box.BackColor = Color;
            }
            ToolTip toolTip = OwnerTab?.Owner?.ToolTip;
            int x = 4, y = Top, columnWidth = 0;
            foreach (RibbonItem item in Items)
            {
                if (!item.Visible)
                {
                    continue;
                }
                Control view = item.CreateView();
                bool large = item.IsLarge;
                if (y > Top && (large || item is RibbonSeparator || y + view.Height > Top + Rows * RowHeight))
                {
                    x += columnWidth + 2;
                    y = Top;
                    columnWidth = 0;
                }
                view.Location = new Point(x, y);
                if (large || item is RibbonSeparator)
                {
                    view.Height = Rows * RowHeight;
                }
                if (toolTip != null && !string.IsNullOrEmpty(item.ToolTip))
                {
                    toolTip.SetToolTip(view, item.ToolTip);
                }
                box.Controls.Add(view);
                columnWidth = Math.Max(columnWidth, view.Width);
                y += view.Height;
            }
            box.Width = Math.Max(x + columnWidth + 6, TextRenderer.MeasureText(box.Text, box.Font).Width + 12);
            return box;
        }
    }

    public class RibbonItemEventArgs : EventArgs
    {
        public RibbonItemEventArgs(RibbonItem item)
        {
            Item = item;
        }

        public RibbonItem Item { get; }
    }
}
