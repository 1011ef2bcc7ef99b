/*
 * A user control that pairs an owner-drawn drop-down of end types with a text box holding one or
 * two lengths, and turns the two into a SteelEnd object. The combo box runs in fixed owner-draw
 * mode, so PlateLeft_DrawItem paints every row. Digit-led items are drawn as plain text. Named
 * types are drawn as small red line sketches. Picking a type fills the text box with a default
 * pair. Leaving the box runs PlateLeft_Validating, which rewrites the text to a fixed format with
 * a floor of 50 per number. Both handlers then re-raise the control's SelectedIndexChanged. GetEnd
 * reads the current type and text and maps them to SteelEnd_1 or SteelEnd_2.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace EvroZo
{
    public class EndControl : UserControl
    {// 패드열의 끝점을 입력하는 컨트롤
        internal ComboBox cbPlateLeft;

        private TextBox tbPlateLeft;
        private IContainer components;

        public event EventHandler SelectedIndexChanged;

        /// <summary>
        /// The list-only style makes the text box the only place a length can be typed. The three
        /// handlers wired here carry all of the control's behaviour.
        /// </summary>
        public EndControl()
        {
            this.InitializeComponent();
            cbPlateLeft.DropDownStyle = ComboBoxStyle.DropDownList;
            cbPlateLeft.DrawItem += new DrawItemEventHandler(this.PlateLeft_DrawItem);
            cbPlateLeft.SelectedIndexChanged += new EventHandler(this.PlateLeft_SelectedIndexChanged);
            tbPlateLeft.Validating += new CancelEventHandler(this.PlateLeft_Validating);
        }

        /// <summary>
        /// These attributes let the designer edit the inner combo box's items in place, as it would
        /// for a plain ComboBox.
        /// </summary>
        [MergableProperty(false), Localizable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Editor("System.Windows.Forms.Design.ListControlStringCollectionEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        public ComboBox.ObjectCollection Items
        {
            get
            {
                return cbPlateLeft.Items;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return cbPlateLeft.SelectedIndex;
            }
            // Assigning here raises the inner combo box's SelectedIndexChanged, so
            // PlateLeft_SelectedIndexChanged may overwrite the text box with a default pair.
            set
            {
                cbPlateLeft.SelectedIndex = value;
            }
        }

        private void PlateLeft_DrawItem(object sender, DrawItemEventArgs e)
        {
            DrawItemEventArgs _ev = e;
            ComboBox _comboBox = (ComboBox)sender;
            int _index = _ev.Index;
            // Fixed owner-draw also calls this with index -1 when there is no item to paint, so
            // there is nothing to draw.
            if (_index < 0)
                return;
            String _item = _comboBox.Items[_index].ToString();
            // Items whose first character is a digit are plain length values, so they are drawn as
            // text, white on the selection colour and black otherwise.
            if (Char.IsDigit(_item, 0))
            {
                _ev.DrawBackground();
                StringFormat _sfBase = new StringFormat();
                _sfBase.LineAlignment = StringAlignment.Center;
                _ev.Graphics.DrawString(_item, _ev.Font, ((_ev.State & DrawItemState.Selected) == DrawItemState.Selected) ? Brushes.White : Brushes.Black, _ev.Bounds, _sfBase);
            }
            else
            {
                // Sketches are drawn into a buffer sized to the item bounds, then copied to the
                // screen in one step.
                BufferedGraphicsContext _currentContext = BufferedGraphicsManager.Current;
                BufferedGraphics _myBuffer = _currentContext.Allocate(_ev.Graphics, _ev.Bounds);
                Graphics _g = _myBuffer.Graphics;
                _g.FillRectangle(new SolidBrush(Color.FromArgb(255, 255, 255)), _ev.Bounds);
                // DrawItemState is a flags enum, so its string form lists one name per set flag.
                // The highlight fill is used only when more than three flags are set.
                String[] _st = _ev.State.ToString().Split(new char[] { ',' });
                if (_st.Length > 3)
                    _g.FillRectangle(new SolidBrush(Color.FromArgb(229, 195, 101)), _ev.Bounds);
                int _top = _ev.Bounds.Y;
                int _height = _ev.Bounds.Height;
                // Each sketch spans roughly x 4 to 50, with a vertical stroke at x 10 inset 4
                // pixels from the top and bottom. A name with no case here leaves the row white.
                switch (_item)
                {
                    case "Plate_W":
                        _g.DrawLine(Pens.Red, 4, (int)(_top + _height * 0.5), 50, (int)(_top + _height * 0.5));
                        _g.DrawLine(Pens.Lime, 0, _ev.Bounds.Bottom - 1, _ev.Bounds.Width, _ev.Bounds.Bottom - 1);
                        break;
                    case "Plate_D":
                        _g.DrawLine(Pens.Red, 10, _top + 4, 10, _top + _height - 4);
                        _g.DrawLine(Pens.Red, 10, _top + _height - 4, 50, _top + _height - 4);
                        break;
                    case "Plate_DD":
                        _g.DrawLine(Pens.Red, 4, _top + 4, 10, _top + 4);
                        _g.DrawLine(Pens.Red, 10, _top + 4, 10, _top + _height - 4);
                        _g.DrawLine(Pens.Red, 10, _top + _height - 4, 50, _top + _height - 4);
                        break;
                    case "Plate_NDD":
                        _g.DrawLine(Pens.Red, 16, _top + 4, 10, _top + 4);
                        _g.DrawLine(Pens.Red, 10, _top + 4, 10, _top + _height - 4);
                        _g.DrawLine(Pens.Red, 10, _top + _height - 4, 50, _top + _height - 4);
                        break;
                    case "Plate_45D":
                        // The diagonal runs from x 10 to height+2 while dropping height-8, so dx
                        // equals dy. For a 16-pixel row it goes from (10, top+4) to (18, top+12),
                        // which is 45 degrees.
                        _g.DrawLine(Pens.Red, 10, _top + 4, _height + 2, _top + _height - 4);
                        _g.DrawLine(Pens.Red, _height + 2, _top + _height - 4, 50, _top + _height - 4);
                        break;
                    case "Plate_45DD":
                        _g.DrawLine(Pens.Red, 4, _top + 4, 10, _top + 4);
                        _g.DrawLine(Pens.Red, 10, _top + 4, _height + 2, _top + _height - 4);
                        _g.DrawLine(Pens.Red, _height + 2, _top + _height - 4, 50, _top + _height - 4);
                        _g.DrawLine(Pens.Lime, 0, _ev.Bounds.Bottom - 1, _ev.Bounds.Width, _ev.Bounds.Bottom - 1);
                        break;
                    case "EOP_W":
                        _g.DrawLine(Pens.Red, 10, _top + 4, 10, _top + _height - 4);
                        _g.DrawLine(Pens.Red, 10, _top + 4, 50, _top + 4);
                        break;
                    case "EOP_D":
                        _g.DrawLine(Pens.Red, 4, _top + _height - 4, 10, _top + _height - 4);
                        _g.DrawLine(Pens.Red, 10, _top + 4, 10, _top + _height - 4);
                        _g.DrawLine(Pens.Red, 10, _top + 4, 50, _top + 4);
                        break;
                    case "EOP_DD":
                        _g.DrawLine(Pens.Red, 16, _top + _height - 4, 10, _top + _height - 4);
                        _g.DrawLine(Pens.Red, 10, _top + 4, 10, _top + _height - 4);
                        _g.DrawLine(Pens.Red, 10, _top + 4, 50, _top + 4);
                        break;
                    case "EOP_NDD":
                        _g.DrawLine(Pens.Red, 10, _top + _height - 4, _height + 2, _top + 4);
                        _g.DrawLine(Pens.Red, _height + 2, _top + 4, 50, _top + 4);
                        break;
                    case "EOP_45DD":
                        _g.DrawLine(Pens.Red, 4, _top + _height - 4, 10, _top + _height - 4);
                        _g.DrawLine(Pens.Red, 10, _top + _height - 4, _height + 2, _top + 4);
                        _g.DrawLine(Pens.Red, _height + 2, _top + 4, 50, _top + 4);
                        break;
                }
                _myBuffer.Render(_ev.Graphics);
                _myBuffer.Dispose();
            }
        }

        public String SelectedType
        {
            get
            {
                int _index = cbPlateLeft.SelectedIndex;
                // "UNCHECK" is also the item name that PlateLeft_Validating treats as no end.
                if (_index < 0)
                    return "UNCHECK";
                return cbPlateLeft.Items[_index].ToString();
            }
        }

        public String SelectedLenght
        {
            get
            {
                int _index = cbPlateLeft.SelectedIndex;
                if (_index < 0)
                    return "";

                String _name = cbPlateLeft.Items[_index].ToString();
                // Only digit-led items count as a length. Named types and "UNCHECK" give an empty
                // string.
                if (_name == "UNCHECK" || !Char.IsDigit(_name, 0))
                    return "";

                return _name;
            }
        }

        public String Lenght
        {
            get
            {
                return tbPlateLeft.Text;
            }
            // Setting Text does not raise Validating on its own; the text is normalized only when
            // the box next loses focus.
            set
            {
                tbPlateLeft.Validating -= new CancelEventHandler(this.PlateLeft_Validating);
                tbPlateLeft.Text = value;
                tbPlateLeft.Validating += new CancelEventHandler(this.PlateLeft_Validating);
            }
        }

        /// <summary>
        /// Returns null when nothing is selected, when parsing yields no numbers, for Plate_W, and
        /// for any name not listed, including digit-led items. The bool argument is true for Plate_
        /// types and false for EOP_ types, and the angle is 90 or 45.
        /// </summary>
        public SteelEnd GetEnd()
        {
            int _index = cbPlateLeft.SelectedIndex;
            if (_index < 0)
                return null;

            String _type = SelectedType;
            String _r = tbPlateLeft.Text;
            // The numbers come from UtilityB.GetUInt on a copy of the text, so the text box itself
            // is left as it is.
            uint[] _re = UtilityB.GetUInt(ref _r);
            if (_re.Length == 0)
                return null;

            switch (_type)
            {
                case "Plate_W":
                    return null;
                case "Plate_D":
                    return new SteelEnd_1((int)_re[0], 90, true, 0);
                case "Plate_DD":
                    // Two-value types use the first number and the second number. The NDD and
                    // EOP_DD cases pass the second one negated.
                    return new SteelEnd_2((int)_re[0], (int)_re[1], 90, true);
                case "Plate_NDD":
                    return new SteelEnd_2((int)_re[0], -(int)_re[1], 90, true);
                case "Plate_45D":
                    return new SteelEnd_1((int)_re[0], 45, true, 0);
                case "Plate_45DD":
                    return new SteelEnd_2((int)_re[0], (int)_re[1], 45, true);
                case "EOP_W":
                    return new SteelEnd_1((int)_re[0], 90, false, 0);
                case "EOP_D":
                    return new SteelEnd_2((int)_re[0], (int)_re[1], 90, false);
                case "EOP_DD":
                    return new SteelEnd_2((int)_re[0], -(int)_re[1], 90, false);
                case "EOP_NDD":
                    return new SteelEnd_1((int)_re[0], 45, false, 0);
                case "EOP_45DD":
                    return new SteelEnd_2((int)_re[0], (int)_re[1], 45, false);
            }
            return null;
        }

        private void PlateLeft_SelectedIndexChanged(object sender, EventArgs e)
        {
            int _index = cbPlateLeft.SelectedIndex;
            // With no selection the name is empty, so neither default below applies and the text
            // stays as it was.
            String _name = _index < 0 ? "" : cbPlateLeft.Items[_index].ToString();
            tbPlateLeft.Validating -= new CancelEventHandler(this.PlateLeft_Validating);
            // Double types start at "50|60", and the 45-degree and MFC names start at "50|300".
            // Any other selection keeps the existing text.
            if (_name == "Plate_DD" || _name == "Plate_NDD" || _name == "EOP_DD" || _name == "EOP_NDD")
                tbPlateLeft.Text = "50|60";
            else if (_name == "Plate_45D" || _name == "Plate_45DD" || _name == "EOP_45DD" || _name == "EOP_45DD" || _name == "Plate_MFC" || _name == "Plate_MFC_100")
                tbPlateLeft.Text = "50|300";

            tbPlateLeft.Validating += new CancelEventHandler(this.PlateLeft_Validating);
            // Outside listeners learn of a new type only through this re-raised event.
            if (this.SelectedIndexChanged != null)
                this.SelectedIndexChanged(this, e);
        }

        /// <summary>
        /// Runs when the text box loses focus and rewrites its text into the form GetEnd expects.
        /// </summary>
        private void PlateLeft_Validating(object sender, EventArgs e)
        {
            TextBox _textBox = (TextBox)sender;
            int _index = cbPlateLeft.SelectedIndex;
            tbPlateLeft.Validating -= new CancelEventHandler(this.PlateLeft_Validating);
            if (_index < 0)
            {
                _textBox.Text = "";
                if (this.SelectedIndexChanged != null)
                    this.SelectedIndexChanged(this, e);
            }
            else
            {
                String _text = _textBox.Text.Trim();
                String _name = cbPlateLeft.Items[_index].ToString();
                // With "UNCHECK" selected or blank input, the text is cleared.
                if (_name == "UNCHECK" || _text == "")
                {
                    _textBox.Text = "";
                    if (this.SelectedIndexChanged != null)
                        this.SelectedIndexChanged(this, e);
                }
                else
                {
                    uint[] _nums = UtilityB.GetUInt(ref _text);
                    // Single-value types keep the first number only if it is at least 50;
                    // otherwise the text becomes "50".
                    if (_name == "Plate_W" || _name == "Plate_D" || _name == "EOP_W")
                    {
                        if (_nums != null && _nums.Length > 0 && _nums[0] >= 50)
                            _textBox.Text = _nums[0].ToString();
                        else
                            _textBox.Text = "50";
                    }
                    else if (_name == "Plate_DD" || _name == "Plate_NDD" || _name == "Plate_45D" || _name == "Plate_45DD" || _name == "EOP_D" || _name == "EOP_DD" || _name == "EOP_NDD" || _name == "EOP_45DD")
                    {
                        // Two-value types are written as "a|b", with 50 replacing any missing
                        // number or one below 50. For example, if GetUInt yields [30, 70] the text
                        // becomes "50|70".
                        if (_nums != null)
                        {
                            _textBox.Text = "50|";
                            if (_nums.Length > 0 && _nums[0] >= 50)
                                _textBox.Text = _nums[0].ToString() + "|";

                            if (_nums.Length > 1 && _nums[1] >= 50)
                                _textBox.Text += _nums[1].ToString();
                            else
                                _textBox.Text += "50";
                        }
                        else
                            _textBox.Text = "50|50";
                    }
                    else
                        _textBox.Text = "";
                }
            }

            tbPlateLeft.Validating += new CancelEventHandler(this.PlateLeft_Validating);
            // Listeners are told after every validation so they can re-read Lenght or GetEnd.
            if (this.SelectedIndexChanged != null)
                this.SelectedIndexChanged(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the 49-pixel combo box at the left and the text box from x 56, anchored left and
        /// right so it stretches with the control. Fixed owner-draw mode is what routes item
        /// painting to PlateLeft_DrawItem.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbPlateLeft = new System.Windows.Forms.TextBox();
            this.cbPlateLeft = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // tbPlateLeft
            // 
            this.tbPlateLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbPlateLeft.Font = new System.Drawing.Font("맑은 고딕", 12F);
            this.tbPlateLeft.Location = new System.Drawing.Point(56, 1);
            this.tbPlateLeft.Name = "EnKTsTYFsr";
            this.tbPlateLeft.Size = new System.Drawing.Size(80, 26);
            this.tbPlateLeft.TabIndex = 9;
            this.tbPlateLeft.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // cbPlateLeft
            // 
            this.cbPlateLeft.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbPlateLeft.FormattingEnabled = true;
            this.cbPlateLeft.Location = new System.Drawing.Point(1, 3);
            this.cbPlateLeft.Name = "m2ZTrtwmFO";
            this.cbPlateLeft.Size = new System.Drawing.Size(49, 22);
            this.cbPlateLeft.TabIndex = 8;
            // 
            // End_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbPlateLeft);
            this.Controls.Add(this.cbPlateLeft);
            this.Name = "ZyxTypedEndPlate";
            this.Size = new System.Drawing.Size(142, 28);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
