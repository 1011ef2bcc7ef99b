/*
 * Hosts a panel that edits persisted drawing settings and launches three drawing commands from
 * them. FreeDrawSetup keeps no fields of its own: each property reads and writes a ConfigKeeper
 * key, so separate instances share the same values. The property grid edits Setup. Each button
 * looks up a SnowDraw by command name, validates the pitch or the joint length, copies the
 * settings into the Current object of Draw_FreeLine, Draw_LengthOut or Draw_Length_Bar, and runs
 * its Command. GetHao is handed over as a delegate, and each call to it advances the stored BHao.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Snow;
using System.Drawing.Design;
using EvroZo;
using System.Text.RegularExpressions;
using Grand;

namespace EvroZo
{
    [Snow.Snow(ControlName = "自由画", ImageName = "")]
    public class FreeDrawControl : UserControl
    {
        /// <summary>
        /// Created in the constructor, shown in the property grid on Load, and read by every button
        /// handler at click time, so edits made in the grid take effect on the next click.
        /// </summary>
        public FreeDrawSetup Setup;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PropertyGrid PropertyGrid1;
        internal System.Windows.Forms.Button OK_Button;
        private System.Windows.Forms.TableLayoutPanel TableLayoutPanel1;
        internal System.Windows.Forms.Button Button2;
        internal System.Windows.Forms.Button Button1;

        /// <summary>
        /// InitializeComponent runs before Setup is assigned, but the Load handler is what binds
        /// Setup to the grid, so Setup already exists by then.
        /// </summary>
        public FreeDrawControl()
        {
            InitializeComponent();

            Setup = new FreeDrawSetup();  

        }

        /// <summary>
        /// Only the widths follow the control; the grid keeps its designer height and the button
        /// row stays at its fixed vertical position.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            PropertyGrid1.Width = this.Width;
            TableLayoutPanel1.Width = this.Width;
            base.OnSizeChanged(e);
        }

        public void OK_Button_Click(object sender, EventArgs e)
        {

            // A null lookup ends the click quietly. A non-null result that is not a SnowDraw would
            // make the cast throw.
            var draw = (SnowDraw)Snow.SnowAttribute.Command("LineObject", null);
            if (draw is null)
            {
                return;
            }

            // The cast from ChineJointType to JointType goes by underlying value, so the two enums
            // must keep matching numeric members.
            JointType joint = (JointType)Setup.JeTouType;
            // A joint length that evaluates below 50 for a lapped or welded joint type aborts
            // without any message.
            if (ZeroJoin(joint))
            {
                return;
            }

            Draw_FreeLine.Current.jjb_out = new SL_2JB_2ZJ_JJ(Setup.JJB);
            // The pitch check only applies when SL is below 1. A count-based spec passes whatever
            // its spacing.
            if (Draw_FreeLine.Current.jjb_out.SL <1 && Draw_FreeLine.Current.jjb_out.JJ <50)
            {
                MessageBox.Show( "自由画：螺距不能小于50", "提示");
                return;
            }


            // If the cover text matches nothing, both protection fields keep whatever values they
            // already held.
            Setup.GetBaohu(ref Draw_FreeLine.Current.baohu_in, ref Draw_FreeLine.Current.baohu_out);
            Draw_FreeLine.Current.lwg_out = Setup.LWG;
            Draw_FreeLine.Current.rwg_out = Setup.RWG;

            // Math.Abs turns a negative start distance positive before the uint cast, so -50 is
            // sent as 50.
            Draw_FreeLine.Current.qbl_in = (uint)Math.Abs(Setup.QBL);
            Draw_FreeLine.Current.jointtype_in = joint;
            Draw_FreeLine.Current.jointlong_in = Setup.JeTouLong;
            Draw_FreeLine.Current.yuancai_in = Setup.YuanCai;

            // The drawing object calls GetHao whenever it needs a number, and each call moves the
            // stored counter on.
            Draw_FreeLine.Current.currnetHaoProvide_in = new Func<string>(GetHao);
            draw.Command( Draw_FreeLine.Current.Command,true);
        }


        /// <summary>
        /// Returns the current BHao and stores the next one. The pattern finds the last run of
        /// digits plus any non-digit tail. For "A12B", if Grand.Text.Val reads "12" as 12, it
        /// returns "A12" and stores "A13-B". The returned value keeps the digits but drops the
        /// tail, and the stored value joins the tail with "-". A blank BHao returns "" and a value
        /// without digits is returned trimmed and left unchanged.
        /// </summary>
        public string GetHao()
        {
            string H = Setup.BHao;
            string oldhao = H;
            if (string.IsNullOrWhiteSpace(H))
            {
                return "";
            }

            string yzhengze = @"(\d+)([^\d]*$)";

           if( Regex.IsMatch(H, yzhengze))
            {
                Match match = Regex.Match(H, yzhengze);
                var mubiao = match.Groups["1"].Value;
                oldhao = new Regex(yzhengze).Replace(H, (mubiao), 1);
                var newmubiao = (int)Grand.Text.Val(mubiao) + 1;

                H = new Regex(yzhengze).Replace(H, (newmubiao.ToString() + "-" + match.Groups["2"].Value), 1);
                Setup.BHao = H;
                // Reassigning SelectedObject makes the grid reread the properties so it shows the
                // new BHao.
                PropertyGrid1.SelectedObject = Setup;
            }



            return oldhao.Trim();
        }

        /// <summary>
        /// Returns true only for the Daje, Danmian and Shuangmian types, and only when JeTouLong is
        /// non-blank and Exp.Eval gives less than 50. Every other type, and any blank length,
        /// returns false.
        /// </summary>
        private bool ZeroJoin(JointType joint)
        {
            switch (joint)
            {
                case JointType.Daje:
                case JointType.Danmian:
                case JointType.Shuangmian:
                    {
                        string v = Setup.JeTouLong;
                        if (!string.IsNullOrWhiteSpace(v))
                        {
                            double vx = Exp.Eval(v, false, "d", 10);
                            if (vx < 50)
                            {
                                return true;
                            }
                        }
                        break;
                    }

            }
            return false;
        }



        private void FreeDrawControl_Load(object sender, EventArgs e)
        {
            // Binding here, rather than in the constructor, lets the grid build its rows once the
            // control is loading.
            PropertyGrid1.SelectedObject = Setup;
            PropertyGrid1.Location = Point.Empty;
            PropertyGrid1.Width = this.Width;
            TableLayoutPanel1.Width = this.Width;
        }

        private void PropertyGrid1_Click(object sender, EventArgs e)
        {

        }

        public void button1_Click(object sender, EventArgs e)
        {
            // Unlike the other two buttons, this one does not check the joint. It checks only the
            // spacing, using JB_2ZJ_JJ, and sends the hooks, start distance and InSeat.
            var draw = (SnowDraw)Snow.SnowAttribute.Command("余长内侧标注", null);
            if (draw is null)
            {
                return;
            }

            Draw_LengthOut.Current.jjb_out = new JB_2ZJ_JJ(Setup.JJB);
            if (Draw_LengthOut.Current.jjb_out.JJ < 50)
            {
                MessageBox.Show("余长内侧标注：螺距不能小于50", "提示");
                return;
            }

            Draw_LengthOut.Current.lwg_in = Setup.LWG;
            Draw_LengthOut.Current.rwg_in = Setup.RWG;

            Draw_LengthOut.Current.qbl_in = (uint)Math.Abs(Setup.QBL);
            Draw_LengthOut.Current.inSeat_in = Setup.InSeat;

            Draw_LengthOut.Current.currnetHaoProvide_in = new Func<string>(GetHao);
            draw.Command(Draw_LengthOut.Current.Command, true);

        }

        public void button2_Click(object sender, EventArgs e)
        {
            var draw = (SnowDraw)Snow.SnowAttribute.Command("Dimension-Length", null);
            if (draw is null)
            {
                return;
            }

            JointType joint = (JointType)Setup.JeTouType;
            if (ZeroJoin(joint))
            {
                return;
            }

            // Reset receives the joint settings first, then the hooks, the bar spec, the cover
            // values and the numbering delegate are assigned. This button does not check the
            // pitch.
            Draw_Length_Bar.Current.Reset(joint, Setup.JeTouLong, Setup.YuanCai);
            Draw_Length_Bar.Current.lwg_out = Setup.LWG;
            Draw_Length_Bar.Current.rwg_out = Setup.RWG;

            Draw_Length_Bar.Current.jjb_out = new Grand.JB_ZJ(Setup.JJB);
           

            Setup.GetBaohu(ref Draw_Length_Bar.Current.wInt, ref Draw_Length_Bar.Current.haInt);
            Draw_Length_Bar.Current.currnetHaoProvide_in = new Func<string>(GetHao);
            draw.Command(Draw_Length_Bar.Current.Command, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the grid at the top (207 by 269) and a three-column button row at y 275, and
        /// wires the three buttons and Load to their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.PropertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.OK_Button = new System.Windows.Forms.Button();
            this.TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.Button2 = new System.Windows.Forms.Button();
            this.Button1 = new System.Windows.Forms.Button();
            this.TableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // PropertyGrid1
            // 
            this.PropertyGrid1.CommandsVisibleIfAvailable = false;
            this.PropertyGrid1.HelpVisible = false;
            this.PropertyGrid1.Location = new System.Drawing.Point(0, 0);
            this.PropertyGrid1.Name = "PropertyGrid1";
            this.PropertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.PropertyGrid1.Size = new System.Drawing.Size(207, 269);
            this.PropertyGrid1.TabIndex = 0;
            this.PropertyGrid1.ToolbarVisible = false;
            this.PropertyGrid1.Click += new System.EventHandler(this.PropertyGrid1_Click);
            // 
            // OK_Button
            // 
            this.OK_Button.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.OK_Button.Location = new System.Drawing.Point(3, 3);
            this.OK_Button.Name = "OK_Button";
            this.OK_Button.Size = new System.Drawing.Size(62, 25);
            this.OK_Button.TabIndex = 0;
            this.OK_Button.Text = "自由画";
            this.OK_Button.Click += new System.EventHandler(this.OK_Button_Click);
            // 
            // TableLayoutPanel1
            // 
            this.TableLayoutPanel1.ColumnCount = 3;
            this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.TableLayoutPanel1.Controls.Add(this.Button2, 2, 0);
            this.TableLayoutPanel1.Controls.Add(this.Button1, 1, 0);
            this.TableLayoutPanel1.Controls.Add(this.OK_Button, 0, 0);
            this.TableLayoutPanel1.Location = new System.Drawing.Point(0, 275);
            this.TableLayoutPanel1.Name = "TableLayoutPanel1";
            this.TableLayoutPanel1.RowCount = 1;
            this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TableLayoutPanel1.Size = new System.Drawing.Size(204, 32);
            this.TableLayoutPanel1.TabIndex = 2;
            // 
            // Button2
            // 
            this.Button2.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.Button2.Location = new System.Drawing.Point(139, 3);
            this.Button2.Name = "Button2";
            this.Button2.Size = new System.Drawing.Size(62, 25);
            this.Button2.TabIndex = 2;
            this.Button2.Text = "长度标注";
            this.Button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // Button1
            // 
            this.Button1.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.Button1.Location = new System.Drawing.Point(71, 3);
            this.Button1.Name = "Button1";
            this.Button1.Size = new System.Drawing.Size(62, 25);
            this.Button1.TabIndex = 1;
            this.Button1.Text = "余长标注";
            this.Button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // FreeDrawControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TableLayoutPanel1);
            this.Controls.Add(this.PropertyGrid1);
            this.Name = "FreeDrawControl";
            this.Size = new System.Drawing.Size(210, 311);
            this.Load += new System.EventHandler(this.FreeDrawControl_Load);
            this.TableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region 属性对话框

        /// <summary>
        /// Every property is a direct pass-through to a ConfigKeeper key with its own default, and
        /// the grid attributes decide category, label and editor.
        /// </summary>
        public class FreeDrawSetup
        {
            [Category("基本"), DisplayName("编号") ]
            public string BHao
            {
                get
                {
                    return ConfigKeeper.GetValue<string>("BHAO", "");
                }
                set
                {
                    ConfigKeeper.SetValue("BHAO", value.Trim());

                }

            }

            [Category("基本"), DisplayName("直径间距")]
            [Editor(typeof(SL_JJB_Editor), typeof(UITypeEditor))]
            public string JJB
            {
                get
                {
                    return ConfigKeeper.GetValue<string>("JJB_F", "Φ16/150");
                }
                // The value is parsed and rejected silently when ZJ1 is 0 or when SL and JJ are
                // both 0. Accepted values are stored in the parser's ToString form, not as typed.
                set
                {
                    var frpm = new SL_2JB_2ZJ_JJ(value);
                    if (frpm.ZJ1 == 0 || (frpm.SL == 0 && frpm.JJ == 0))
                    {
                        return;
                    }

                    ConfigKeeper.SetValue("JJB_F", frpm.ToString());


                }



            }


            [Category("基本"), DisplayName("起弯钩")]
            [Editor(typeof(WanGouEditorUI), typeof(UITypeEditor))]
            public SteelEnd LWG
            {
                get
                {
                    return SteelEnd.NewEnd(ConfigKeeper.GetValue<string>("LWG_F", ""));
                }
                // A null end is stored as an empty string, which the getter passes to
                // SteelEnd.NewEnd.
                set
                {
                    if (value == null)
                    {
                        ConfigKeeper.SetValue("LWG_F", "");
                        return;
                    }

                    ConfigKeeper.SetValue("LWG_F", value.GetString());


                }



            }

            [Category("基本"), DisplayName("止弯钩")]
            [Editor(typeof(WanGouEditorUI), typeof(UITypeEditor))]
            public SteelEnd RWG
            {
                get
                {
                    return SteelEnd.NewEnd(ConfigKeeper.GetValue<string>("RWG_F", ""));
                }
                set
                {
                    if (value == null)
                    {
                        ConfigKeeper.SetValue("RWG_F", "");
                        return;
                    }

                    ConfigKeeper.SetValue("RWG_F", value.GetString());


                }



            }

            [Category("其它"), DisplayName("字高")]
            [Browsable(false)]
            public int TH
            {
                get
                {
                    return ConfigKeeper.GetValue<int>("TH_F", 200);
                }
                set
                {

                    ConfigKeeper.SetValue("TH_F", (value));


                }



            }

            [Category("其它"), DisplayName("起步距")]
            public int QBL
            {
                get
                {
                    return ConfigKeeper.GetValue<int>("QBJ_F", 50);
                }
                set
                {

                    ConfigKeeper.SetValue("QBJ_F", (value));


                }
                


            }

            [Category("其它"), DisplayName("保护层")]
            public string BFC
            {
                get
                {
                    return ConfigKeeper.GetValue<string>("BHC_F", "25,25");
                }
                set
                {
                    ConfigKeeper.SetValue("BHC_F", value.Trim());

                }



            }


            [Category("接头"), DisplayName("接头类型")]
            public ChineJointType JeTouType
            {
                get
                {
                    return ConfigKeeper.GetValue<ChineJointType>("JtypeCC_F", default(ChineJointType));
                }
                set
                {

                    ConfigKeeper.SetValue("JtypeCC_F", (value));


                }

            }

            [Category("接头"), DisplayName("接头长度")]
            public string JeTouLong
            {
                get
                {
                    return ConfigKeeper.GetValue<string>("JLengCC_F", "45d");
                }
                set
                {

                    ConfigKeeper.SetValue("JLengCC_F", value.Trim());

                }

               

            }

            [Category("连接"), DisplayName("原材长度")]
            [RefreshProperties(RefreshProperties.None)]
            [TypeConverter(typeof(YuanCaiConverter))]
            public int YuanCai
            {
                get
                {
                    return ConfigKeeper.GetValue<int>("YLengCC_F", 9000);
                }
                // Values of 1000 or less are dropped without notice, and the previous length
                // (default 9000) stays.
                set
                {

                    if (value > 1000)
                    {
                        ConfigKeeper.SetValue("YLengCC_F", (value));   
                    }
                }

            }

            [Category("异形板"), DisplayName("伸入支座")]
            public string InSeat
            {
                get
                {
                    return ConfigKeeper.GetValue<string>("InSeat_YateCC", "7d,7d");
                }
                // Unlike the other text settings, this value is stored without trimming.
                set
                {

                    ConfigKeeper.SetValue("InSeat_YateCC", value);


                }



            }




            public FreeDrawSetup()
            {


            }




            /// <summary>
            /// Reads up to two numbers from BFC. The first match (a number followed by a comma, or
            /// a number at the end) sets both outputs, is removed, and a second match then
            /// overwrites only a1. For "25", both outputs become 25 and nothing is left for the
            /// second step. Decimals are truncated by the int cast, and a failed parse yields 0.
            /// When nothing matches, the ref arguments keep their incoming values.
            /// </summary>
            public void GetBaohu(ref int a0, ref int a1)
            {
                var newvalue = this.BFC;

                var pat = @"((\d+\.?\d*),)|((\d+\.?\d*)$)";



                if (System.Text.RegularExpressions.Regex.IsMatch(newvalue, pat))
                {
                    var ddd = System.Text.RegularExpressions.Regex.Match(newvalue, pat);
                    double doubleV = 0;
                    var b = double.TryParse(ddd.Value, out doubleV);


                    newvalue = new System.Text.RegularExpressions.Regex(pat).Replace(newvalue, "", 1);

                    a0 = a1 = (int)doubleV;

                }


                if (System.Text.RegularExpressions.Regex.IsMatch(newvalue, pat))
                {
                    var ddd = System.Text.RegularExpressions.Regex.Match(newvalue, pat);
                    double doubleV = 0;
                    var b = double.TryParse(ddd.Value, out doubleV);
                    a1 = (int)doubleV;
                }



            }
        }

        #endregion


    }
}
