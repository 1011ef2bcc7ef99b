/*
 * A WinForms dialog that edits the attributes of one steel shape, which is passed to the
 * constructor. On Load, the private read-only properties (CD, ZD, YD, SL, BH, JbZj, BZ) turn the
 * shape's values into text boxes. The OK handler writes back only what differs from those same
 * properties. For a PolyLineShape it updates fields, rebuilds the entity and stops. Other shapes
 * also parse the length text into cut lengths or a range, rebuild their joints with
 * Jietou.ComputeJt, stretch the length when the quantity changes and regenerate the line. A change
 * of spacing runs ReCalQihao first, which rewrites both the shape's quantity and the quantity box.
 */
namespace CADDraw.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;


    using CADDraw.Attributes;
    using CADDraw.Shape;
    using CADDraw.Tool;
    using System.Collections.Generic;

    public class SteelAttr : Form
    {

        public bool update;
        /// <summary>
        /// The shape being edited. Only the second constructor sets it; every property getter, the
        /// Load handler and the OK handler read it.
        /// </summary>
        private ShapeBase shape;
        private IContainer components;
        private TextBox textBox12;
        private Label label3;
        private TextBox textBox7;
        private Label label2;
        private TextBox textBox3;
        private Label label1;
        private TextBox textBox4;
        private Label label4;
        private TextBox textBox2;
        private TextBox textBox1;
        private Label label5;
        private Label label0;
        private Button button0;
        private Button button1;
        private TextBox textBox5;
        private Label label6;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SteelAttr()
        {
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SteelAttr(ShapeBase shape)
        {
            this.shape = shape;
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void button1_Click(object sender, EventArgs e)
        {
            // The shape must be a SteelShape, or this cast throws InvalidCastException.
            var r_s = (SteelShape) this.shape;
            // The raw text is compared with the stored value, but the value stored is the result
            // of Duanbu.FormatDb, so it may differ from what was typed.
            if (r_s.Zwz != textBox1.Text)
            {
                r_s.Zwz = Duanbu.FormatDb(textBox1.Text);
            }
            if (r_s.Ywz != textBox2.Text)
            {
                r_s.Ywz = Duanbu.FormatDb(textBox2.Text);
            }
            if (textBox4.Text != r_s.BH)
            {
                r_s.BH = textBox4.Text;
            }
            if (textBox12.Text != r_s.BZ)
            {
                r_s.BZ = textBox12.Text;
            }
            var polyline = r_s as PolyLineShape;
            if (polyline != null)
            {
                // The polyline path needs more than four characters of spacing text, while the
                // later path for other shapes accepts any non-empty text.
                if (textBox7.Text.Length > 4 && textBox7.Text != this.JbZj)
                {
                    var tmp = new GangJinS(this.textBox7.Text);
                    // The quantity is recomputed only when the jj1 spacing changes. ReCalQihao
                    // runs before CopyTo, so it still sees the old spacing in r_s.JbZj.
                    if (tmp.jj1 != r_s.JbZj.jj1)
                    {
                        ReCalQihao(r_s, tmp.jj1);
                    }

                    tmp.CopyTo(r_s.JbZj);
                }
                int polySl;
                // Text that is not an integer is ignored with no message. Unlike the other path, a
                // polyline's length is not adjusted here.
                if (textBox3.Text != "" && textBox3.Text != r_s.SL.ToString() && int.TryParse(this.textBox3.Text, out polySl))
                {
                    r_s.SL = polySl;
                }
                // The entity is rebuilt from the updated fields. The early return skips the
                // length, joint and batch handling below.
                polyline.getEntity(true, false);
                this.DialogResult = DialogResult.OK;
                return;
            }
            string txt = textBox5.Text.Trim();
            // CD is the formatted current length text, so joints are rebuilt only when the user
            // edits that box.
            if (txt != CD)
            {
                var myMenu = EMenu.Current;
                // The list on the shared EMenu.Current is reset on each OK, so only cut lengths
                // from this input stay in it.
                myMenu.yccds = new List<int>();
                string[] str = null;
                // This matches either a single range such as "6000~6200", or two or more
                // '+'-joined terms where each term is a number or a range. A bare "6000" does not
                // match, so the loop is skipped.
                if (Regex.IsMatch(txt, @"^((\d+([~-]\d+)?\+){1,}\d+([~-]\d+)?|\d+[~-]\d+)$"))
                {
                    string[] arr = txt.Split(new[] {'+'});
                    for (int k = 0; k < arr.Length; k++)
                    {
                        // A term of three or four digits is taken as a cut length and checked
                        // before it is kept.
                        if (Regex.IsMatch(arr[k].Trim(), @"^\d{3,4}$"))
                        {
                            int length = Convert.ToInt32(arr[k]);
                            // The input is rejected when the shape is over 1000 long and the cut
                            // is below max(JtLength(zj)+100, min(Length-10, 1000)), or when the
                            // cut exceeds Yccd. Example: Length 6000 and JtLength 500 give
                            // max(600, 1000) = 1000, so a cut of 800 is refused.
                            if (((r_s.Length > 1000.0) && (length < Math.Max((double) (EMenu.Current.JtLength(r_s.JbZj.zj) + 100), Math.Min(r_s.Length - 10.0, 1000.0)))) || (length > EMenu.Current.Yccd))
                            {
                                Tools.WorkingEditor.WriteMessage("已错开端板与型钢边线，切勿绘制错开节点板!");
                                // Returning without setting DialogResult leaves the modal dialog
                                // open. Any cut lengths already added stay in yccds.
                                return;
                            }
                            myMenu.yccds.Add(length);
                            continue;
                        }
                        if (Regex.IsMatch(arr[k].Trim(), @"^\d{3,4}[~-]\d{3,4}$"))
                        {
                            // Each range term overwrites str, so only the last range in the input
                            // is used.
                            str = arr[k].Split('~', '-');
                        }
                    }
                }
                // A plain number that differs from the shape's length only prints a message.
                // Nothing here changes Length.
                if (Regex.IsMatch(txt, @"^\d{2,}$") && int.Parse(txt) != r_s.Length)
                {
                    Tools.WorkingEditor.WriteMessage("输入钢（扁）管为实际长度！");
                }
                // CD and EndLength are cleared first, so input without a range leaves the shape
                // with no range.
                r_s.CD = "";
                r_s.EndLength = 0;
                if (str != null)
                {
                    // Half the gap between the two ends. Example: {"6000","6200"} gives 100, so CD
                    // spans Length-100 to Length+100 as the "a~b" that Jietou.ComputeJt reads into
                    // EndLength.
                    int length = Math.Abs(int.Parse(str[0]) - int.Parse(str[1])) / 2;
                    r_s.CD = ((int) (r_s.Length - length)) + "~" + ((int) (r_s.Length + length));
                }
                if (r_s.JieTous.Count > 0)
                {
                    // Old joints are dropped so that ComputeJt rebuilds them only from the new CD
                    // and yccds.
                    r_s.JieTous.Clear();
                }
                Jietou.ComputeJt(r_s, false, false);
            }
            if (textBox7.Text != "" && textBox7.Text != this.JbZj)
            {
                var tmp = new GangJinS(this.textBox7.Text);
                if (tmp.jj1 != r_s.JbZj.jj1)
                {
                    ReCalQihao(r_s, tmp.jj1);
                }

                tmp.CopyTo(r_s.JbZj);
            }
            int newSl;
            if (textBox3.Text != "" && textBox3.Text != r_s.SL.ToString() && int.TryParse(textBox3.Text, out newSl))
            {
                // The change in count times the spacing extends the length. Example: SL going from
                // 10 to 12 with jj1 200 gives AddLength(400). A lower count gives a negative
                // value. If ReCalQihao ran above, it has already made textBox3 equal SL, so this
                // branch is skipped.
                int sl = newSl - r_s.SL;
                r_s.SL = newSl;
                var newlength = sl * r_s.JbZj.jj1;
                r_s.AddLength(newlength);
            }
            if (Regex.IsMatch(BZ, "") && !BZ.Contains("" + r_s.JbZj.jj1.ToString()))
            {
                r_s.BZ = Regex.Replace(BZ, "", "" + r_s.JbZj.jj1.ToString());
            }
            // The geometry is regenerated only after every field has been written.
            r_s.GetLine(true, false, -1);
            this.DialogResult = DialogResult.OK;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReCalQihao(SteelShape r_s, int newjj)
        {
            int qty = r_s.SL;
            var newlength = 0.0;
            var newqty = 0;
            // The span from Bjfw_s to Bjfw_e gives the count that the current spacing and Qbj
            // would produce.
            newlength = (r_s.Bjfw_e - r_s.Bjfw_s).Length;
            newqty = Tools.GetQuantity(newlength, r_s.JbZj.jj1, r_s.Qbj);
            // When the stored count disagrees with the span, the length is rebuilt from the count
            // instead. Example: SL 11, jj1 200 and Qbj 50 give 10*200 + 100 = 2100.
            if (qty != newqty)
            {
                newlength = (qty - 1) * r_s.JbZj.jj1 + r_s.Qbj * 2d;
            }
            // The length is re-counted with the new spacing and shown in the quantity box, which
            // the OK handler reads next.
            r_s.SL = Tools.GetQuantity(newlength, newjj, r_s.Qbj);
            this.textBox3.Text = r_s.SL.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void button2_Click(object sender, EventArgs e)
        {
            // Cancel leaves the shape untouched.
            this.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Builds and places the controls. button0 (cancel) is wired to button2_Click, button1 (OK)
        /// to button1_Click, and the form's Load event to SteelAttr_Load.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.textBox12 = new TextBox();
            this.label3 = new Label();
            this.textBox7 = new TextBox();
            this.label2 = new Label();
            this.textBox3 = new TextBox();
            this.label1 = new Label();
            this.textBox4 = new TextBox();
            this.label4 = new Label();
            this.textBox2 = new TextBox();
            this.textBox1 = new TextBox();
            this.label5 = new Label();
            this.label0 = new Label();
            this.button0 = new Button();
            this.button1 = new Button();
            this.textBox5 = new TextBox();
            this.label6 = new Label();
            SuspendLayout();
            this.textBox12.Location = new Point(224, 122);
            this.textBox12.Name = "textBox12";
            this.textBox12.Size = new Size(101, 21);
            this.textBox12.TabIndex = 0x21;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(190, 125);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x1d, 12);
            this.label3.TabIndex = 0x20;
            this.label3.Text = "批次";
            this.textBox7.Location = new Point(64, 122);
            this.textBox7.Name = "textBox7";
            this.textBox7.Size = new Size(100, 21);
            this.textBox7.TabIndex = 0x1f;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(5, 0x7d);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x35, 12);
            this.label2.TabIndex = 30;
            this.label2.Text = "工程件号";
            this.textBox3.Location = new Point(225, 0x5f);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new Size(100, 21);
            this.textBox3.TabIndex = 0x1d;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(190, 0x62);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x1d, 12);
            this.label1.TabIndex = 0x1c;
            this.label1.Text = "数量";
            this.textBox4.Location = new Point(0x40, 0x5f);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new Size(100, 21);
            this.textBox4.TabIndex = 0x1b;
            this.label4.AutoSize = true;
            this.label4.Location = new Point(0x1d, 0x62);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x1d, 12);
            this.label4.TabIndex = 0x1a;
            this.label4.Text = "编号";
            this.textBox2.Location = new Point(0x40, 0x44);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new Size(0x105, 21);
            this.textBox2.TabIndex = 0x19;
            this.textBox1.Location = new Point(0x40, 0x27);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(0x105, 21);
            this.textBox1.TabIndex = 0x18;
            this.label5.AutoSize = true;
            this.label5.Location = new Point(0x11, 0x47);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x29, 12);
            this.label5.TabIndex = 0x17;
            this.label5.Text = "样板线";
            this.label0.AutoSize = true;
            this.label0.Location = new Point(0x11, 0x2a);
            this.label0.Name = "label0";
            this.label0.Size = new Size(0x29, 12);
            this.label0.TabIndex = 0x16;
            this.label0.Text = "范本线";
            this.button0.Location = new Point(0xe0, 0xc0);
            this.button0.Name = "button0";
            this.button0.Size = new Size(0x4b, 0x17);
            this.button0.TabIndex = 0x15;
            this.button0.Text = "取消";
            this.button0.UseVisualStyleBackColor = true;
            this.button0.Click += new EventHandler(this.button2_Click);
            this.button1.Location = new Point(0x35, 0xc0);
            this.button1.Name = "button1";
            this.button1.Size = new Size(0x4b, 0x17);
            this.button1.TabIndex = 0x14;
            this.button1.Text = "确定";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.textBox5.Location = new Point(0x40, 12);
            this.textBox5.Name = "textBox5";
            this.textBox5.Size = new Size(0x105, 21);
            this.textBox5.TabIndex = 0x13;
            this.label6.AutoSize = true;
            this.label6.Location = new Point(0x1d, 15);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0x1d, 12);
            this.label6.TabIndex = 0x22;
            this.label6.Text = "长度";
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.AutoSize = true;
            base.ClientSize = new Size(0x150, 0xef);
            base.Controls.Add(this.label6);
            base.Controls.Add(this.textBox12);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.textBox7);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.textBox3);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.textBox4);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.textBox2);
            base.Controls.Add(this.textBox1);
            base.Controls.Add(this.label5);
            base.Controls.Add(this.label0);
            base.Controls.Add(this.button0);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.textBox5);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "SteelAttr";
            this.ShowIcon = false;
            this.Text = "型钢属性 by elrenia";
            this.Load += new EventHandler(this.SteelAttr_Load);
        ResumeLayout(false);
            PerformLayout();
        }


        /// <summary>
        /// Runs before the user sees the form and fills each box from the matching property. These
        /// are the same properties the OK handler compares against.
        /// </summary>
        private void SteelAttr_Load(object sender, EventArgs e)
        {
            this.label6.Text = "多段线";
            if (this.shape is PolyLineShape)
            {
                // A polyline's length is derived from its vertices, so it cannot be edited here.
                textBox5.ReadOnly = true;
            }

            // When CD is empty or a single character, the shape's plain Length is shown instead.
            textBox5.Text = CD.Length > 1 ? CD : ((SteelShape) shape).Length.ToString();

            textBox1.Text = ZD;
            textBox2.Text = YD;
            textBox3.Text = SL;
            textBox4.Text = BH;
            textBox7.Text = JbZj;
            textBox12.Text = BZ;
        }


        /// <summary>
        /// Builds the editable length text.
        /// </summary>
        string CD
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                var result = "";
                if (this.shape is SteelShape && !(this.shape is PolyLineShape))
                {
                    var r_ = this.shape as SteelShape;
                    if (r_.JieTous.Count > 0)
                    {
                        var zdbfw = 0.0;
                        for (int i = 0; i < r_.JieTous.Count; i++)
                        {
                            // A joint with a distinct, non-zero Distance2 is written as
                            // "Distance-Distance2&". Otherwise it is written as "Distance+".
                            if (r_.JieTous[i].Distance2 != 0 && r_.JieTous[i].Distance2 != r_.JieTous[i].Distance)
                            {
                                result += r_.JieTous[i].Distance + "-" + r_.JieTous[i].Distance2 + "&";
                            }
                            else
                            {
                                result += r_.JieTous[i].Distance + "+";
                            }

                            // zdbfw sums Distance minus Length over all joints. Example: with
                            // Length 6000, MTypeL 0 and one joint at Distance 3000 with Length
                            // 2980, zdbfw is 20 and cd is 5980, giving "3000+" followed by
                            // Tools.ceiling(5980, QZ).
                            zdbfw += (r_.JieTous[i].Distance - r_.JieTous[i].Length);
                        }
                        var cd = 0.0;
                        if (r_.JieTous.Count > 0)
                        {
                            cd = r_.Length + r_.MTypeL - zdbfw;
                        }
                        // A non-zero EndLength writes a range centred on cd, with each end passed
                        // through Tools.ceiling with step 10.
                        if (r_.EndLength != 0)
                        {
                            result += Tools.ceiling(cd - r_.EndLength / 2, 10) + "m^73" + Tools.ceiling(cd + r_.EndLength / 2, 10);
                        }
                        else
                        {
                            result += Tools.ceiling(cd, r_.QZ);
                        }
                    }
                    else if (r_.EndLength != 0)
                    {
                        result += Tools.ceiling(r_.Length - r_.EndLength / 2, 10) + "m^73" + Tools.ceiling(r_.Length + r_.EndLength / 2, 10);
                    }
                    // With no joints and no EndLength, the result is just the length passed
                    // through Tools.ceiling with QZ.
                    if (result == "")
                    {
                        result = Tools.ceiling(r_.Length, r_.QZ).ToString();
                    }
                }
                else if (shape is PolyLineShape)
                {
                    var r_ = this.shape as PolyLineShape;
                    for (int k = 1; k < r_.vectors.Count; k++)
                    {

                        // The bulge stored on the start vertex of a segment decides whether its
                        // length is an arc or a straight distance.
                        if (r_.vectors[k - 1].Bulge != 0)
                        {
                            result += Tools.ceiling(Tools.getArcLength(r_.vectors[k].Pt, r_.vectors[k - 1].Pt, r_.vectors[k - 1].Bulge), 5) + "+";
                        }
                        else
                        {
                            result += Tools.ceiling((r_.vectors[k].Pt - r_.vectors[k - 1].Pt).Length, 5) + "+";
                        }
                    }
                }
                // Only a trailing '+' is trimmed.
                if (result.EndsWith("+"))
                    result = result.Substring(0, result.Length - 1);
                return result;
            }
        }



        /// <summary>
        /// 范本线
        /// </summary>
        string ZD
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                var result = "";
                if (this.shape is SteelShape)
                {
                    var r_ = this.shape as SteelShape;
                    result = r_.Zwz;
                }
                return result;
            }
        }
        /// <summary>
        /// 样板线
        /// </summary>
        string YD
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                var result = "";
                if (this.shape is SteelShape)
                {
                    var r_ = this.shape as SteelShape;
                    result = r_.Ywz;
                }
                return result;
            }
        }

        string SL
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                string result = "";
                if (this.shape is SteelShape)
                {
                    var r_ = this.shape as SteelShape;
                    result = r_.SL.ToString();
                }
                else if (shape is PolyLineShape)
                {
                    var r_ = this.shape as PolyLineShape;
                    result = r_.SL.ToString();
                }
                return result;
            }
        }
        string BH
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                string result = "";
                if (this.shape is SteelShape)
                {
                    var r_ = this.shape as SteelShape;
                    result = r_.BH.ToString();
                }
                else if (shape is PolyLineShape)
                {
                    var r_ = this.shape as PolyLineShape;
                    result = r_.BH.ToString();
                }
                return result;
            }

        }
        string JbZj
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                string result = "";
                if (this.shape is SteelShape)
                {
                    var r_ = this.shape as SteelShape;
                    // This text is what the OK handler compares with textBox7 and what GangJinS
                    // parses back.
                    result = r_.JbZj.ToString();
                }
                else if (shape is PolyLineShape)
                {
                    var r_ = this.shape as PolyLineShape;
                    result = r_.JbZj.ToString();
                }
                return result;
            }
        }
        string BZ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                string result = "";
                if (this.shape is SteelShape)
                {
                    var r_ = this.shape as SteelShape;
                    result = r_.BZ;
                }
                return result;
            }
        }
    }
}
