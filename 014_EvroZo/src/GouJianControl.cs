/*
 * Builds a ribbon panel of drawing buttons for a CAD-style host. The constructor creates and lays
 * out the controls and wires each button's Click event. Each handler then looks up a command
 * object by a string key. If the host returns one, the handler passes it a static drawing routine
 * as a delegate. Beyond the controls themselves, the handlers share no state, so each click is
 * independent of earlier clicks.
 */
namespace EvroZo
{
    using Grand;
    using Snow;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>
    /// The layout is four group boxes holding fourteen buttons, and each button is wired to exactly
    /// one Click handler below.
    /// </summary>
    [RibbonPanel("构件", "楼梯", 5)]
    public class GouJianControl : UserControl
    {
        /// <summary>
        /// Every button and group box field is created and placed only in InitializeComponent. Most
        /// buttons get a Name string unlike their field name, so find controls through the fields,
        /// not by Name.
        /// </summary>
        private Button btn_CJ;
        private Button btn_HG;
        private Button btn_LkLm;
        private Button btn_YM;
        private Button btn_ZJ;
        /// <summary>
        /// InitializeComponent never assigns this field, so it stays null unless other code sets
        /// it. The null check in Dispose covers that case.
        /// </summary>
        private IContainer components;
        private GroupBox gpb_FJ;
        private GroupBox gpb_FZ;
        private GroupBox gpb_LHF;
        private GroupBox gpb_Qkjm;
        private Button btn_EquilateralD;
        private Button btn_DT;
        private Button btn_BT;
        private Button btn_AT;
        private Button btn_CT;
        private Button btn_ATb;
        private Button btn_EquilateralB;
        private Button btn_CTb;
        private Button btn_ET;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GouJianControl()
        {
            // This must run before the control is used. It creates every button and attaches the
            // Click handlers, so without it no handler below ever fires.
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btn_AT_Click(object sender, EventArgs e)
        {
            // The explicit cast throws InvalidCastException if the key yields a non-null object of
            // another type. A null result passes through the cast and is caught by the check
            // below.
            Snow.SnowDraw draw = (Snow.SnowDraw) SnowAttribute.Command("DrawStairsMember_AT", null);
            // A null result means no command is available for this key, and the click does
            // nothing.
            if (draw != null)
            {
                // Wraps the static routine in a CommandVoid delegate and passes true. Every other
                // handler repeats this pattern with its own key and routine.
                draw.Command(new Snow.SnowDraw.CommandVoid(StairsMember_AT.__DrawStairsMember_AT), true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btn_ATb_Click(object sender, EventArgs e)
        {
            Snow.SnowDraw draw = (Snow.SnowDraw) SnowAttribute.Command("DrawStairsMember_ATb", null);
            if (draw != null)
            {
                draw.Command(new Snow.SnowDraw.CommandVoid(StairsMember_ATb.__DrawStairsMember_ATb), true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btn_BT_Click(object sender, EventArgs e)
        {
            Snow.SnowDraw draw = (Snow.SnowDraw) SnowAttribute.Command("DrawStairsMember_BT", null);
            if (draw != null)
            {
                draw.Command(new Snow.SnowDraw.CommandVoid(StairsMember_BT.__DrawStairsMember_BT), true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btn_CJ_Click(object sender, EventArgs e)
        {
            // btn_HG_Click and btn_ZJ_Click use this same key. Only the delegate differs between
            // the three buttons, so changing the key changes the command object used by that
            // button alone.
            Snow.SnowDraw draw = (Snow.SnowDraw) SnowAttribute.Command("DrawPillarBeam_1", null);
            if (draw != null)
            {
                draw.Command(new Snow.SnowDraw.CommandVoid(Equilateral_C.__DrawEquilateral_C), true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btn_CT_Click(object sender, EventArgs e)
        {
            Snow.SnowDraw draw = (Snow.SnowDraw) SnowAttribute.Command("DrawStairsMember_CT", null);
            if (draw != null)
            {
                draw.Command(new Snow.SnowDraw.CommandVoid(StairsMember_CT.__DrawStairsMember_CT), true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btn_CTb_Click(object sender, EventArgs e)
        {
            Snow.SnowDraw draw = (Snow.SnowDraw) SnowAttribute.Command("DrawStairsMember_CTb", null);
            if (draw != null)
            {
                draw.Command(new Snow.SnowDraw.CommandVoid(StairsMember_CTb.__DrawStairsMember_CTb), true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btn_DT_Click(object sender, EventArgs e)
        {
            Snow.SnowDraw draw = (Snow.SnowDraw) SnowAttribute.Command("DrawStairsMember_DT", null);
            if (draw != null)
            {
                draw.Command(new Snow.SnowDraw.CommandVoid(StairsMember_DT.__DrawStairsMember_DT), true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btn_ET_Click(object sender, EventArgs e)
        {
            Snow.SnowDraw draw = (Snow.SnowDraw) SnowAttribute.Command("DrawStairsMember_ET", null);
            if (draw != null)
            {
                draw.Command(new Snow.SnowDraw.CommandVoid(StairsMember_ET.__DrawStairsMember_ET), true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btn_EquilateralB_Click(object sender, EventArgs e)
        {
            Snow.SnowDraw draw = (Snow.SnowDraw) SnowAttribute.Command("DrawEquilateral_B", null);
            if (draw != null)
            {
                draw.Command(new Snow.SnowDraw.CommandVoid(Equilateral_B.__DrawEquilateral_B), true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btn_EquilateralD_Click(object sender, EventArgs e)
        {
            Snow.SnowDraw draw = (Snow.SnowDraw) SnowAttribute.Command("DrawEquilateral_D", null);
            if (draw != null)
            {
                draw.Command(new Snow.SnowDraw.CommandVoid(Equilateral_D.__DrawEquilateral_C), true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btn_HG_Click(object sender, EventArgs e)
        {
            Snow.SnowDraw draw = (Snow.SnowDraw) SnowAttribute.Command("DrawPillarBeam_1", null);
            if (draw != null)
            {
                draw.Command(new Snow.SnowDraw.CommandVoid(PillarHat_1.__DrawPillarHat_1), true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btn_LkLm_Click(object sender, EventArgs e)
        {
            // Unlike the other pillar-related buttons, this one looks up its command under its own
            // separate key.
            Snow.SnowDraw draw = (Snow.SnowDraw) SnowAttribute.Command("zujian_pend", null);
            if (draw != null)
            {
                draw.Command(new Snow.SnowDraw.CommandVoid(ColumnPier_1.__DrawColumnPier_1), true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btn_YM_Click(object sender, EventArgs e)
        {
            // The lookup happens before any dialog is shown. If it returns null, the form never
            // opens.
            Snow.SnowDraw command = (Snow.SnowDraw) SnowAttribute.Command("hongguan_zhijing", null);
            if (command != null)
            {
                // Opens the form at the mouse position in screen coordinates. Any result other
                // than OK, such as Cancel, returns without drawing.
                if (HuaGuJingForm.ShowForm(Cursor.Position) != DialogResult.OK)
                {
                    return;
                }
                // This line is reached only after the dialog returned OK.
                command.Command(new Snow.SnowDraw.CommandVoid(HuaGuJingForm.DrawRoadEdges), true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btn_ZJ_Click(object sender, EventArgs e)
        {
            Snow.SnowDraw draw = (Snow.SnowDraw) SnowAttribute.Command("DrawPillarBeam_1", null);
            if (draw != null)
            {
                draw.Command(new Snow.SnowDraw.CommandVoid(Equilateral_A.__DrawEquilateral_A), true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // disposing is false when the call comes from a finalizer. Managed components are
            // released only on an explicit Dispose.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // The base call always runs, so the control's handle and its child controls are
            // released as well.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Suspends layout on each group box and on the control itself, so the many Location and
        /// Size assignments cause one layout pass at the ResumeLayout calls. Hex literals are plain
        /// pixel counts: 0x11 is 17, and the total width 0x36d is 877. Each button image is loaded
        /// from the resource manager by a key built from the button's Name string plus ".Image".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(GouJianControl));
            this.gpb_FJ = new GroupBox();
            this.btn_YM = new Button();
            this.btn_CTb = new Button();
            this.btn_ATb = new Button();
            this.btn_ET = new Button();
            this.btn_DT = new Button();
            this.btn_CT = new Button();
            this.btn_BT = new Button();
            this.btn_AT = new Button();
            this.gpb_FZ = new GroupBox();
            this.btn_EquilateralD = new Button();
            this.btn_CJ = new Button();
            this.btn_EquilateralB = new Button();
            this.btn_ZJ = new Button();
            this.gpb_Qkjm = new GroupBox();
            this.btn_LkLm = new Button();
            this.btn_HG = new Button();
            this.gpb_LHF = new GroupBox();
            this.gpb_FJ.SuspendLayout();
            this.gpb_FZ.SuspendLayout();
            this.gpb_Qkjm.SuspendLayout();
            this.gpb_LHF.SuspendLayout();
            base.SuspendLayout();
            this.gpb_FJ.Controls.Add(this.btn_CTb);
            this.gpb_FJ.Controls.Add(this.btn_ATb);
            this.gpb_FJ.Controls.Add(this.btn_ET);
            this.gpb_FJ.Controls.Add(this.btn_DT);
            this.gpb_FJ.Controls.Add(this.btn_CT);
            this.gpb_FJ.Controls.Add(this.btn_BT);
            this.gpb_FJ.Controls.Add(this.btn_AT);
            this.gpb_FJ.Location = new Point(10, 5);
            this.gpb_FJ.Name = "gpb_FJ";
            this.gpb_FJ.Size = new Size(275, 105);
            this.gpb_FJ.TabIndex = 0;
            this.gpb_FJ.TabStop = false;
            this.gpb_FJ.Text = "封楼口";
            this.btn_CTb.Image = (Image) manager.GetObject("sO8BQe4TEM.Image");
            this.btn_CTb.Location = new Point(206, 20);
            this.btn_CTb.Name = "sO8BQe4TEM";
            this.btn_CTb.Size = new Size(57, 24);
            this.btn_CTb.TabIndex = 6;
            this.btn_CTb.Text = "爬-T2";
            this.btn_CTb.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_CTb.UseVisualStyleBackColor = true;
            this.btn_CTb.Click += new EventHandler(this.btn_CTb_Click);
            this.btn_ATb.Image = (Image)manager.GetObject("OUZBVIOqeq.Image");
            this.btn_ATb.Location = new Point(143, 50);
            this.btn_ATb.Name = "OUZBVIOqeq";
            this.btn_ATb.Size = new Size(57, 24);
            this.btn_ATb.TabIndex = 5;
            this.btn_ATb.Text = "直B-C";
            this.btn_ATb.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_ATb.UseVisualStyleBackColor = true;
            this.btn_ATb.Click += new EventHandler(this.btn_ATb_Click);
            this.btn_ET.Image = (Image)manager.GetObject("yxdBC9CLg5.Image");
            this.btn_ET.Location = new Point(143, 20);
            this.btn_ET.Name = "yxdBC9CLg5";
            this.btn_ET.Size = new Size(57, 24);
            this.btn_ET.TabIndex = 4;
            this.btn_ET.Text = "直L-C";
            this.btn_ET.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_ET.UseVisualStyleBackColor = true;
            this.btn_ET.Click += new EventHandler(this.btn_ET_Click);
            this.btn_DT.Image = (Image)manager.GetObject("h9BB64xKXn.Image");
            this.btn_DT.Location = new Point(80, 50);
            this.btn_DT.Name = "h9BB64xKXn";
            this.btn_DT.Size = new Size(57, 24);
            this.btn_DT.TabIndex = 3;
            this.btn_DT.Text = "爬-B";
            this.btn_DT.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_DT.UseVisualStyleBackColor = true;
            this.btn_DT.Click += new EventHandler(this.btn_DT_Click);
            this.btn_CT.Image = (Image)manager.GetObject("KVVB18hAAn.Image");
            this.btn_CT.Location = new Point(80, 20);
            this.btn_CT.Name = "KVVB18hAAn";
            this.btn_CT.Size = new Size(57, 24);
            this.btn_CT.TabIndex = 2;
            this.btn_CT.Text = "直C-C";
            this.btn_CT.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_CT.UseVisualStyleBackColor = true;
            this.btn_CT.Click += new EventHandler(this.btn_CT_Click);
            this.btn_BT.Image = (Image)manager.GetObject("jw3BsvwTRS.Image");
            this.btn_BT.Location = new Point(0x11, 50);
            this.btn_BT.Name = "jw3BsvwTRS";
            this.btn_BT.Size = new Size(57, 24);
            this.btn_BT.TabIndex = 1;
            this.btn_BT.Text = "爬-A";
            this.btn_BT.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_BT.UseVisualStyleBackColor = true;
            this.btn_BT.Click += new EventHandler(this.btn_BT_Click);
            this.btn_AT.Image = (Image)manager.GetObject("JpZBrsx3TJ.Image");
            this.btn_AT.Location = new Point(17, 20);
            this.btn_AT.Name = "JpZBrsx3TJ";
            this.btn_AT.Size = new Size(57, 24);
            this.btn_AT.TabIndex = 0;
            this.btn_AT.Text = "直A-C";
            this.btn_AT.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_AT.UseVisualStyleBackColor = true;
            this.btn_AT.Click += new EventHandler(this.btn_AT_Click);
            this.gpb_FZ.Controls.Add(this.btn_EquilateralD);
            this.gpb_FZ.Controls.Add(this.btn_CJ);
            this.gpb_FZ.Controls.Add(this.btn_EquilateralB);
            this.gpb_FZ.Controls.Add(this.btn_ZJ);
            this.gpb_FZ.Location = new Point(291, 3);
            this.gpb_FZ.Name = "gpb_FZ";
            this.gpb_FZ.Size = new Size(136, 106);
            this.gpb_FZ.TabIndex = 1;
            this.gpb_FZ.TabStop = false;
            this.gpb_FZ.Text = "等边三角形";
            this.btn_EquilateralD.Image = (Image)manager.GetObject("GZVBKCU1A2.Image");
            this.btn_EquilateralD.Location = new Point(69, 52);
            this.btn_EquilateralD.Name = "GZVBKCU1A2";
            this.btn_EquilateralD.Size = new Size(57, 24);
            this.btn_EquilateralD.TabIndex = 4;
            this.btn_EquilateralD.Text = "等腰-D";
            this.btn_EquilateralD.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_EquilateralD.UseVisualStyleBackColor = true;
            this.btn_EquilateralD.Click += new EventHandler(this.btn_EquilateralD_Click);
            this.btn_CJ.Image = (Image)manager.GetObject("kADBBFMXgM.Image");
            this.btn_CJ.Location = new Point(69, 22);
            this.btn_CJ.Name = "kADBBFMXgM";
            this.btn_CJ.Size = new Size(57, 24);
            this.btn_CJ.TabIndex = 3;
            this.btn_CJ.Text = "三角-D";
            this.btn_CJ.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_CJ.UseVisualStyleBackColor = true;
            this.btn_CJ.Click += new EventHandler(this.btn_CJ_Click);
            this.btn_EquilateralB.Image = (Image)manager.GetObject("RP1BjX4oIl.Image");
            this.btn_EquilateralB.Location = new Point(6, 52);
            this.btn_EquilateralB.Name = "RP1BjX4oIl";
            this.btn_EquilateralB.Size = new Size(57, 24);
            this.btn_EquilateralB.TabIndex = 2;
            this.btn_EquilateralB.Text = "等边-C";
            this.btn_EquilateralB.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_EquilateralB.UseVisualStyleBackColor = true;
            this.btn_EquilateralB.Click += new EventHandler(this.btn_EquilateralB_Click);
            this.btn_ZJ.Image = (Image)manager.GetObject("AobBwXBIrk.Image");
            this.btn_ZJ.Location = new Point(6, 22);
            this.btn_ZJ.Name = "AobBwXBIrk";
            this.btn_ZJ.Size = new Size(57, 24);
            this.btn_ZJ.TabIndex = 1;
            this.btn_ZJ.Text = "等边-B";
            this.btn_ZJ.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_ZJ.UseVisualStyleBackColor = true;
            this.btn_ZJ.Click += new EventHandler(this.btn_ZJ_Click);
            this.gpb_Qkjm.Controls.Add(this.btn_LkLm);
            this.gpb_Qkjm.Controls.Add(this.btn_HG);
            this.gpb_Qkjm.Location = new Point(0x1b7, 7);
            this.gpb_Qkjm.Name = "gpb_Qkjm";
            this.gpb_Qkjm.Size = new Size(0x7c, 0x66);
            this.gpb_Qkjm.TabIndex = 2;
            this.gpb_Qkjm.TabStop = false;
            this.gpb_Qkjm.Text = "潜口挡梁";
            this.btn_LkLm.Image = (Image)manager.GetObject("qffBScrByd.Image");
            this.btn_LkLm.Location = new Point(0x3f, 0x1b);
            this.btn_LkLm.Name = "qffBScrByd";
            this.btn_LkLm.Size = new Size(0x2c, 0x35);
            this.btn_LkLm.TabIndex = 1;
            this.btn_LkLm.Text = "楼梯 梯井";
            this.btn_LkLm.UseVisualStyleBackColor = true;
            this.btn_LkLm.Click += new EventHandler(this.btn_LkLm_Click);
            this.btn_HG.Image = (Image)manager.GetObject("dfEBJiaQWZ.Image");
            this.btn_HG.Location = new Point(11, 0x19);
            this.btn_HG.Name = "dfEBJiaQWZ";
            this.btn_HG.Size = new Size(0x2e, 0x38);
            this.btn_HG.TabIndex = 0;
            this.btn_HG.Text = "柱帽";
            this.btn_HG.UseVisualStyleBackColor = true;
            this.btn_HG.Click += new EventHandler(this.btn_HG_Click);
            this.gpb_LHF.Controls.Add(this.btn_YM);
            this.gpb_LHF.Location = new Point(0x23f, 7);
            this.gpb_LHF.Name = "gpb_LHF";
            this.gpb_LHF.Size = new Size(0x53, 0x5b);
            this.gpb_LHF.TabIndex = 3;
            this.gpb_LHF.TabStop = false;
            this.gpb_LHF.Text = "楞盒罩";
            this.btn_YM.Image = (Image)manager.GetObject("kV7B5q2ICv.Image");
            this.btn_YM.Location = new Point(20, 20);
            this.btn_YM.Name = "kV7B5q2ICv";
            this.btn_YM.Size = new Size(57, 24);
            this.btn_YM.TabIndex = 2;
            this.btn_YM.Text = "画骨径";
            this.btn_YM.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btn_YM.UseVisualStyleBackColor = true;
            this.btn_YM.Click += new EventHandler(this.btn_YM_Click);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.gpb_LHF);
            base.Controls.Add(this.gpb_Qkjm);
            base.Controls.Add(this.gpb_FZ);
            base.Controls.Add(this.gpb_FJ);
            base.Name = "楼梯三角板";
            base.Size = new Size(0x36d, 150);
            this.gpb_FJ.ResumeLayout(false);
            this.gpb_FZ.ResumeLayout(false);
            this.gpb_Qkjm.ResumeLayout(false);
            this.gpb_LHF.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
