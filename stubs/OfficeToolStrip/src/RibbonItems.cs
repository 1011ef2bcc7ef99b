// Stand-in for the outside ribbon library OfficeToolStrip (not on any registry), written from its callers in
// 008_BasePlate: the ribbon items. Each item builds a plain WinForms control for the panel that shows it and keeps
// that control in step with the properties its callers change later.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OfficeToolStrip
{
    public enum RibbonButtonStyle { Normal, SplitDropDown }

    public enum RibbonArrowDirection { Down, Left }

    public abstract class RibbonItem
    {
        private string _text;
        private bool _enabled = true;
        private bool _visible = true;
        internal Control View;

        public string Text
        {
            get { return _text; }
            set { _text = value; Sync(); }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; Sync(); }
        }

        /// <summary>A hidden item takes no room in its panel.</summary>
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; OwnerPanel?.OwnerTab?.Owner?.RequestRebuild(); }
        }

        public object Tag { get; set; }
        public Image Image { get; set; }
        public Image SmallImage { get; set; }
        public string ToolTip { get; set; }
        public RibbonElementSizeMode MaxSizeMode { get; set; }
        public Size MinimumSize { get; set; }
        public Size MaximumSize { get; set; }
        public RibbonPanel OwnerPanel { get; internal set; }

        public event EventHandler Click;

        public virtual void OnClick(EventArgs e)
        {
            Click?.Invoke(this, e);
        }

        /// <summary>An item with no size limit is drawn large, as the ribbon does.</summary>
        internal virtual bool IsLarge => false;

        internal Control CreateView()
        {
            View = BuildView();
            Sync();
            return View;
        }

        protected abstract Control BuildView();

        /// <summary>Copies the properties that may change after the view is built onto the view.</summary>
        protected virtual void UpdateView()
        {
            View.Enabled = _enabled;
        }

        protected void Sync()
        {
            if (View != null && !View.IsDisposed)
            {
                UpdateView();
            }
        }

        /// <summary>A field with its caption to the left, LabelWidth wide or as wide as the caption.</summary>
        internal static Control Captioned(string caption, int labelWidth, Control field)
        {
            Panel row = new Panel { Margin = Padding.Empty };
            int left = 0;
            if (!string.IsNullOrEmpty(caption))
            {
                Label label = new Label { Text = caption, AutoSize = false, TextAlign = ContentAlignment.MiddleLeft, Height = field.Height };
                label.Width = labelWidth > 0 ? labelWidth : TextRenderer.MeasureText(caption, label.Font).Width + 4;
                row.Controls.Add(label);
                left = label.Width;
            }
            field.Left = left;
            row.Controls.Add(field);
            row.Size = new Size(left + field.Width, field.Height);
            return row;
        }
    }

    public class RibbonSeparator : RibbonItem
    {
        protected override Control BuildView()
        {
            return new Label { BorderStyle = BorderStyle.Fixed3D, Width = 2 };
        }
    }

    public class RibbonButton : RibbonItem
    {
        public RibbonButton()
        {
            DropDownItems = new RibbonCollection<RibbonItem>(null, null);
        }

        public RibbonButton(string text) : this()
        {
            Text = text;
        }

        public RibbonCollection<RibbonItem> DropDownItems { get; }
        public RibbonButtonStyle Style { get; set; }
        public RibbonArrowDirection DropDownArrowDirection { get; set; }

        internal override bool IsLarge => MaxSizeMode == RibbonElementSizeMode.None || MaxSizeMode == RibbonElementSizeMode.Large;

        protected override Control BuildView()
        {
            Button button = new Button { AutoSize = true, FlatStyle = FlatStyle.Flat, Margin = Padding.Empty, MinimumSize = MinimumSize };
            button.FlatAppearance.BorderSize = 0;
            button.Image = IsLarge ? Image ?? SmallImage : SmallImage ?? Image;
            button.TextImageRelation = IsLarge ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
            if (!IsLarge)
            {
                button.MaximumSize = new Size(0, 21);
            }
            button.Click += (s, e) =>
            {
                // A split button opens its list from the arrow at its right edge.
                bool onArrow = button.PointToClient(Cursor.Position).X >= button.Width - 14;
                if (DropDownItems.Count > 0 && Style == RibbonButtonStyle.SplitDropDown && onArrow)
                {
                    ShowDropDown(button);
                }
                else
                {
                    OnClick(EventArgs.Empty);
                }
            };
            return button;
        }

        protected override void UpdateView()
        {
            base.UpdateView();
            bool arrow = DropDownItems.Count > 0 && Style != RibbonButtonStyle.Normal;
            View.Text = (Text ?? "") + (arrow ? " ▾" : "");
        }

        /// <summary>The list is built when it opens, so items added at run time (recent files) are in it.</summary>
        private void ShowDropDown(Control button)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (RibbonItem item in DropDownItems)
            {
                if (item is RibbonSeparator)
                {
                    menu.Items.Add(new ToolStripSeparator());
                    continue;
                }
                RibbonItem target = item;
                ToolStripItem menuItem = menu.Items.Add(item.Text, item.SmallImage ?? item.Image, (s, e) => target.OnClick(EventArgs.Empty));
                menuItem.Enabled = item.Enabled;
            }
            menu.Closed += (s, e) => button.BeginInvoke(new Action(menu.Dispose));
            menu.Show(button, DropDownArrowDirection == RibbonArrowDirection.Left ? new Point(0, 0) : new Point(0, button.Height));
        }
    }

    public class RibbonTextBox : RibbonItem
    {
        private string _textBoxText = "";
        private HorizontalAlignment _textAlign;
        private TextBox Field;

        public string TextBoxText
        {
            get { return _textBoxText; }
            set { _textBoxText = value ?? ""; Sync(); }
        }

        /// <summary>The value of the field: the same as TextBoxText.</summary>
        public string Value
        {
            get { return TextBoxText; }
            set { TextBoxText = value; }
        }

        public int TextBoxWidth { get; set; } = 100;
        public int LabelWidth { get; set; }

        public HorizontalAlignment TextAlign
        {
            get { return _textAlign; }
            set { _textAlign = value; Sync(); }
        }

        /// <summary>Raised when the user leaves the field or presses Enter in it.</summary>
        public event EventHandler TextBoxValidated;

        protected void OnTextBoxValidated()
        {
            TextBoxValidated?.Invoke(this, EventArgs.Empty);
        }

        protected override Control BuildView()
        {
            TextBox box = new TextBox { Width = TextBoxWidth };
            box.TextChanged += (s, e) => _textBoxText = box.Text;
            box.Validated += (s, e) => OnTextBoxValidated();
            box.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    OnTextBoxValidated();
                }
            };
            Field = box;
            return Captioned(Text, LabelWidth, box);
        }

        protected override void UpdateView()
        {
            base.UpdateView();
            Field.Text = _textBoxText;
            Field.TextAlign = _textAlign;
        }
    }

    public class RibbonComboBox : RibbonItem
    {
        private string _textBoxText = "";
        private RibbonItem _selectedItem;
        private bool _allowTextEdit = true;
        private ComboBox _field;

        public delegate void RibbonItemEventHandler(object sender, RibbonItemEventArgs e);

        public RibbonComboBox()
        {
            DropDownItems = new RibbonCollection<RibbonItem>(null, Sync);
        }

        public RibbonCollection<RibbonItem> DropDownItems { get; }

        public string TextBoxText
        {
            get { return _textBoxText; }
            set { _textBoxText = value ?? ""; Sync(); }
        }

        public string Value
        {
            get { return TextBoxText; }
            set { TextBoxText = value; }
        }

        public int TextBoxWidth { get; set; } = 100;
        public int LabelWidth { get; set; }
        public HorizontalAlignment TextAlign { get; set; }

        public bool AllowTextEdit
        {
            get { return _allowTextEdit; }
            set { _allowTextEdit = value; Sync(); }
        }

        /// <summary>The chosen entry of DropDownItems; choosing one also shows its text in the field.</summary>
        public RibbonItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                if (value != null)
                {
                    _textBoxText = value.Text ?? "";
                }
                Sync();
            }
        }

        public event RibbonItemEventHandler DropDownItemClicked;
        public event EventHandler TextBoxValidated;

        protected override Control BuildView()
        {
            _field = new ComboBox { Width = TextBoxWidth };
            _field.SelectionChangeCommitted += (s, e) =>
            {
                if (_field.SelectedIndex < 0 || _field.SelectedIndex >= DropDownItems.Count)
                {
                    return;
                }
                RibbonItem item = DropDownItems[_field.SelectedIndex];
                SelectedItem = item;
                item.OnClick(EventArgs.Empty);
                DropDownItemClicked?.Invoke(this, new RibbonItemEventArgs(item));
            };
            _field.TextChanged += (s, e) => _textBoxText = _field.Text;
            _field.Validated += (s, e) => TextBoxValidated?.Invoke(this, EventArgs.Empty);
            _field.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    TextBoxValidated?.Invoke(this, EventArgs.Empty);
                }
            };
            return Captioned(Text, LabelWidth, _field);
        }

        protected override void UpdateView()
        {
            base.UpdateView();
            // Refilling the list changes the field's text, which the TextChanged handler copies; keep the value.
            string text = _textBoxText;
            _field.BeginUpdate();
            _field.Items.Clear();
            foreach (RibbonItem item in DropDownItems)
            {
                _field.Items.Add(item.Text ?? "");
            }
            _field.EndUpdate();
            _field.DropDownStyle = _allowTextEdit ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            int index = _selectedItem == null ? -1 : DropDownItems.IndexOf(_selectedItem);
            _field.SelectedIndex = index;
            _textBoxText = text;
            if (_allowTextEdit)
            {
                _field.Text = text;
            }
        }
    }

    public class RibbonCheckBox : RibbonItem
    {
        private bool _checked;

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                {
                    return;
                }
                _checked = value;
                Sync();
                CheckBoxCheckChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler CheckBoxCheckChanged;

        protected override Control BuildView()
        {
            CheckBox box = new CheckBox { AutoSize = true, Margin = Padding.Empty };
            box.CheckedChanged += (s, e) => Checked = box.Checked;
            return box;
        }

        protected override void UpdateView()
        {
            base.UpdateView();
            View.Text = Text ?? "";
            ((CheckBox)View).Checked = _checked;
        }
    }
}
