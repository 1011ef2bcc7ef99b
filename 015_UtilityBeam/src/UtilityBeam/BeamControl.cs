/*
 * A WinForms ribbon panel whose buttons start beam and pillar commands on a CAD-style drawing or
 * on one of several beam views. The layout buttons record which drawing layers hold pillars and
 * each beam attribute. Draw_Pillar and Draw_ByAttr prompt for picks, hide the picked layers and
 * store their names under an attribute key through Snow.SnowAttribute.Command. ReadLayerList and
 * its callers later read those names back to find entities. The static fields isEntity and
 * AttrType are shared by every instance and carry state between a button click and the command it
 * starts. Most other handlers pick a branch by the active drawing's Name and call the matching
 * BeamCommands, BeamCalc or window method.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Grand;

using Snow;

using Annotation;
using BeamTools;
using BeamRebarDrafting;
using BeamLayout;
using BeamSettings;
using App.Logging.Reporting;
using App.Logging.Buffers;
using Str = StringResources.StringTable;

namespace UtilityBeam {

    /// <summary>
    /// 梁 五种布置属性
    /// </summary>
    [RibbonPanel("梁", "梁拾取", 1)]
    public partial class BeamControl: UserControl {
        /// <summary>
        /// Attribute keys from the string table. Each one names a stored layer list, and
        /// Draw_ByAttr compares against these same references to decide which entity kinds a pick
        /// may take.
        /// </summary>
        static readonly string getType1Beam = Str.GetString2(12554);
        static readonly string getPillarType = Str.GetString2(12580);
        static readonly string getType3Beam = Str.GetString2(12606);
        static readonly string getType2Beam = Str.GetString2(12634);
        static readonly string getType4Beam = Str.GetString2(12662);

        /// <summary>
        /// Set only by Draw_Pillar. While it is true, each successful Draw_ByAttr pick chains into
        /// the next attribute prompt. It is cleared before the last prompt of the chain or when a
        /// pick is cancelled.
        /// </summary>
        static bool isEntity = false;
        /// <summary>
        /// Static, so it is shared by every BeamControl instance. A button handler must set it
        /// before queuing Draw_Beam, because Draw_Beam reads it when it runs.
        /// </summary>
        static BeamMode AttrType = BeamMode.梁布置属性类型1;
        /// <summary>What the next layout pick draws: one of the four beam attribute layouts, or pillars.</summary>
        enum BeamMode { 梁布置属性类型1, 梁布置属性类型2, 梁布置属性类型3, 梁布置属性类型4, 柱布置属性 }
        /// <summary>
        /// Designer container, disposed in Dispose. The constructor sets it to null and nothing
        /// here assigns it, so Dispose normally skips it.
        /// </summary>
        IContainer components = null;

        System.Windows.Forms.GroupBox gpBeam平面布置图;
        System.Windows.Forms.GroupBox gpBeam类型3其他布置;
        System.Windows.Forms.Button b2Btn;
        System.Windows.Forms.Button b4Btn;
        System.Windows.Forms.GroupBox gpBeam类型1;
        System.Windows.Forms.GroupBox gpB1;
        System.Windows.Forms.Button b1Btn;
        System.Windows.Forms.GroupBox gpBeam类型5;
        System.Windows.Forms.Button b3Btn;
        System.Windows.Forms.Button b9Btn;
        System.Windows.Forms.CheckBox b1ZBtn;
        System.Windows.Forms.CheckBox b1JCLBtn;
        System.Windows.Forms.GroupBox gpBeam类型2;
        System.Windows.Forms.Button b28Btn;
        System.Windows.Forms.GroupBox gpB2;
        System.Windows.Forms.Button B1OtherBtn;
        System.Windows.Forms.Button b6Btn;
        System.Windows.Forms.GroupBox gpBeam类型3;
        System.Windows.Forms.Button b7Btn;
        System.Windows.Forms.Button b8Btn;
        System.Windows.Forms.Button b5Btn;
        System.Windows.Forms.GroupBox gpBeam修改;
        System.Windows.Forms.Button b22Btn;
        System.Windows.Forms.Button b23Btn;
        System.Windows.Forms.GroupBox gpBeam类型4;
        System.Windows.Forms.Button b20Btn;
        System.Windows.Forms.GroupBox gpB26;
        System.Windows.Forms.Button b27Btn;
        System.Windows.Forms.Button b26Btn;
        System.Windows.Forms.GroupBox gpB11;
        System.Windows.Forms.Button b16Btn;
        System.Windows.Forms.Button b17Btn;
        System.Windows.Forms.Button b21Btn;
        System.Windows.Forms.GroupBox gpBeam识别梁标注标高;
        System.Windows.Forms.Button b37Btn;
        System.Windows.Forms.TextBox textBoxOriginalH;
        System.Windows.Forms.Label 原始标高Lbl;
        System.Windows.Forms.Button b19Btn;
        System.Windows.Forms.Button b18Btn;
        System.Windows.Forms.GroupBox gpB36;
        System.Windows.Forms.Button b35Btn;
        System.Windows.Forms.GroupBox gpB14;
        System.Windows.Forms.Button b15Btn;
        System.Windows.Forms.Button b13Btn;
        System.Windows.Forms.GroupBox gpB12;
        System.Windows.Forms.Button b24Btn;
        System.Windows.Forms.Button b25Btn;
        System.Windows.Forms.GroupBox gpB38;
        System.Windows.Forms.Button b39Btn;
        System.Windows.Forms.Button b40Btn;

        /// <summary>
        /// Disposes the designer components only on an explicit dispose, then lets the base class
        /// release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the nested group boxes and buttons. All layout is suspended first and resumed at
        /// the end so that the many Location and Size assignments cause a single layout pass.
        /// Control names and captions come from the string table.
        /// </summary>
        void InitializeComponent() {
            this.gpBeam平面布置图 = new System.Windows.Forms.GroupBox();
            this.gpBeam类型1 = new System.Windows.Forms.GroupBox();
            this.b1JCLBtn = new System.Windows.Forms.CheckBox();
            this.gpB1 = new System.Windows.Forms.GroupBox();
            this.b1ZBtn = new System.Windows.Forms.CheckBox();
            this.b1Btn = new System.Windows.Forms.Button();
            this.gpBeam类型5 = new System.Windows.Forms.GroupBox();
            this.b3Btn = new System.Windows.Forms.Button();
            this.b9Btn = new System.Windows.Forms.Button();
            this.gpBeam类型3其他布置 = new System.Windows.Forms.GroupBox();
            this.b4Btn = new System.Windows.Forms.Button();
            this.b2Btn = new System.Windows.Forms.Button();
            this.gpBeam类型2 = new System.Windows.Forms.GroupBox();
            this.b5Btn = new System.Windows.Forms.Button();
            this.b28Btn = new System.Windows.Forms.Button();
            this.gpB2 = new System.Windows.Forms.GroupBox();
            this.B1OtherBtn = new System.Windows.Forms.Button();
            this.b6Btn = new System.Windows.Forms.Button();
            this.gpBeam类型3 = new System.Windows.Forms.GroupBox();
            this.b7Btn = new System.Windows.Forms.Button();
            this.b8Btn = new System.Windows.Forms.Button();
            this.gpBeam修改 = new System.Windows.Forms.GroupBox();
            this.b18Btn = new System.Windows.Forms.Button();
            this.b19Btn = new System.Windows.Forms.Button();
            this.b20Btn = new System.Windows.Forms.Button();
            this.b21Btn = new System.Windows.Forms.Button();
            this.b22Btn = new System.Windows.Forms.Button();
            this.b23Btn = new System.Windows.Forms.Button();
            this.gpBeam类型4 = new System.Windows.Forms.GroupBox();
            this.gpB12 = new System.Windows.Forms.GroupBox();
            this.b25Btn = new System.Windows.Forms.Button();
            this.b24Btn = new System.Windows.Forms.Button();
            this.gpB14 = new System.Windows.Forms.GroupBox();
            this.b15Btn = new System.Windows.Forms.Button();
            this.b13Btn = new System.Windows.Forms.Button();
            this.gpB26 = new System.Windows.Forms.GroupBox();
            this.b27Btn = new System.Windows.Forms.Button();
            this.b26Btn = new System.Windows.Forms.Button();
            this.gpB11 = new System.Windows.Forms.GroupBox();
            this.b16Btn = new System.Windows.Forms.Button();
            this.b17Btn = new System.Windows.Forms.Button();
            this.gpBeam识别梁标注标高 = new System.Windows.Forms.GroupBox();
            this.b35Btn = new System.Windows.Forms.Button();
            this.gpB36 = new System.Windows.Forms.GroupBox();
            this.原始标高Lbl = new System.Windows.Forms.Label();
            this.textBoxOriginalH = new System.Windows.Forms.TextBox();
            this.b37Btn = new System.Windows.Forms.Button();
            this.gpB38 = new System.Windows.Forms.GroupBox();
            this.b39Btn = new System.Windows.Forms.Button();
            this.b40Btn = new System.Windows.Forms.Button();
            this.gpBeam平面布置图.SuspendLayout();
            this.gpBeam类型1.SuspendLayout();
            this.gpB1.SuspendLayout();
            this.gpBeam类型5.SuspendLayout();
            this.gpBeam类型3其他布置.SuspendLayout();
            this.gpBeam类型2.SuspendLayout();
            this.gpB2.SuspendLayout();
            this.gpBeam类型3.SuspendLayout();
            this.gpBeam修改.SuspendLayout();
            this.gpBeam类型4.SuspendLayout();
            this.gpB12.SuspendLayout();
            this.gpB14.SuspendLayout();
            this.gpB26.SuspendLayout();
            this.gpB11.SuspendLayout();
            this.gpBeam识别梁标注标高.SuspendLayout();
            this.gpB36.SuspendLayout();
            this.gpB38.SuspendLayout();
            this.SuspendLayout();
            // 
            // gpBeam平面布置图
            // 
            this.gpBeam平面布置图.Controls.Add(this.gpBeam类型1);
            this.gpBeam平面布置图.Controls.Add(this.gpB1);
            this.gpBeam平面布置图.Controls.Add(this.gpBeam类型5);
            this.gpBeam平面布置图.Controls.Add(this.gpBeam类型3其他布置);
            this.gpBeam平面布置图.Location = new System.Drawing.Point(3, 12);
            this.gpBeam平面布置图.Name = Str.GetString2(11238);
            this.gpBeam平面布置图.Size = new System.Drawing.Size(288, 166);
            this.gpBeam平面布置图.TabIndex = 0;
            this.gpBeam平面布置图.TabStop = false;
            this.gpBeam平面布置图.Text = Str.GetString2(11260);
            // 
            // gpBeam类型1
            // 
            this.gpBeam类型1.Controls.Add(this.b1JCLBtn);
            this.gpBeam类型1.Location = new System.Drawing.Point(209, 21);
            this.gpBeam类型1.Name = Str.GetString2(11268);
            this.gpBeam类型1.Size = new System.Drawing.Size(71, 92);
            this.gpBeam类型1.TabIndex = 2;
            this.gpBeam类型1.TabStop = false;
            // 
            // b1JCLBtn
            // 
            this.b1JCLBtn.AutoSize = true;
            this.b1JCLBtn.Location = new System.Drawing.Point(4, 15);
            this.b1JCLBtn.Name = Str.GetString2(11290);
            this.b1JCLBtn.Size = new System.Drawing.Size(66, 16);
            this.b1JCLBtn.TabIndex = 3;
            this.b1JCLBtn.Text = Str.GetString2(11308);
            this.b1JCLBtn.UseVisualStyleBackColor = true;
            // 
            // gpB1
            // 
            this.gpB1.Controls.Add(this.b1ZBtn);
            this.gpB1.Controls.Add(this.b1Btn);
            this.gpB1.Location = new System.Drawing.Point(138, 20);
            this.gpB1.Name = Str.GetString2(11320);
            this.gpB1.Size = new System.Drawing.Size(71, 92);
            this.gpB1.TabIndex = 0;
            this.gpB1.TabStop = false;
            // 
            // b1ZBtn
            // 
            this.b1ZBtn.AutoSize = true;
            this.b1ZBtn.Location = new System.Drawing.Point(7, 47);
            this.b1ZBtn.Name = Str.GetString2(11342);
            this.b1ZBtn.Size = new System.Drawing.Size(66, 16);
            this.b1ZBtn.TabIndex = 2;
            this.b1ZBtn.Text = Str.GetString2(11360);
            this.b1ZBtn.UseVisualStyleBackColor = true;
            // 
            // b1Btn
            // 
            this.b1Btn.Image = global::UtilityBeam.Properties.Resources.grd;
            this.b1Btn.Location = new System.Drawing.Point(7, 11);
            this.b1Btn.Name = Str.GetString2(11372);
            this.b1Btn.Size = new System.Drawing.Size(59, 23);
            this.b1Btn.TabIndex = 0;
            this.b1Btn.Text = Str.GetString2(11386);
            this.b1Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.b1Btn.UseVisualStyleBackColor = true;
            this.b1Btn.Click += new System.EventHandler(this.b1Btn_Click);
            // 
            // gpBeam类型5
            // 
            this.gpBeam类型5.Controls.Add(this.b3Btn);
            this.gpBeam类型5.Controls.Add(this.b9Btn);
            this.gpBeam类型5.Location = new System.Drawing.Point(73, 20);
            this.gpBeam类型5.Name = Str.GetString2(11394);
            this.gpBeam类型5.Size = new System.Drawing.Size(63, 92);
            this.gpBeam类型5.TabIndex = 2;
            this.gpBeam类型5.TabStop = false;
            // 
            // b3Btn
            // 
            this.b3Btn.Image = global::UtilityBeam.Properties.Resources.shengchengxian;
            this.b3Btn.Location = new System.Drawing.Point(6, 40);
            this.b3Btn.Name = Str.GetString2(11416);
            this.b3Btn.Size = new System.Drawing.Size(53, 23);
            this.b3Btn.TabIndex = 1;
            this.b3Btn.Text = Str.GetString2(11430);
            this.b3Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.b3Btn.UseVisualStyleBackColor = true;
            this.b3Btn.Click += new System.EventHandler(this.b3Btn_Click);
            // 
            // b9Btn
            // 
            this.b9Btn.Image = global::UtilityBeam.Properties.Resources.beamType2;
            this.b9Btn.Location = new System.Drawing.Point(6, 11);
            this.b9Btn.Name = Str.GetString2(11438);
            this.b9Btn.Size = new System.Drawing.Size(53, 23);
            this.b9Btn.TabIndex = 0;
            this.b9Btn.Text = Str.GetString2(11452);
            this.b9Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.b9Btn.UseVisualStyleBackColor = true;
            this.b9Btn.Click += new System.EventHandler(this.b9Btn_Click);
            // 
            // gpBeam类型3其他布置
            // 
            this.gpBeam类型3其他布置.Controls.Add(this.b4Btn);
            this.gpBeam类型3其他布置.Controls.Add(this.b2Btn);
            this.gpBeam类型3其他布置.Location = new System.Drawing.Point(3, 20);
            this.gpBeam类型3其他布置.Name = Str.GetString2(11460);
            this.gpBeam类型3其他布置.Size = new System.Drawing.Size(64, 92);
            this.gpBeam类型3其他布置.TabIndex = 0;
            this.gpBeam类型3其他布置.TabStop = false;
            // 
            // b4Btn
            // 
            this.b4Btn.Image = global::UtilityBeam.Properties.Resources.gangjia;
            this.b4Btn.Location = new System.Drawing.Point(6, 16);
            this.b4Btn.Name = Str.GetString2(11482);
            this.b4Btn.Size = new System.Drawing.Size(56, 23);
            this.b4Btn.TabIndex = 1;
            this.b4Btn.Text = Str.GetString2(11496);
            this.b4Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.b4Btn.UseVisualStyleBackColor = true;
            this.b4Btn.Click += new System.EventHandler(this.b4Btn_Click);
            // 
            // b2Btn
            // 
            this.b2Btn.Image = global::UtilityBeam.Properties.Resources.gangbanCN5;
            this.b2Btn.Location = new System.Drawing.Point(6, 43);
            this.b2Btn.Name = Str.GetString2(11504);
            this.b2Btn.Size = new System.Drawing.Size(56, 23);
            this.b2Btn.TabIndex = 0;
            this.b2Btn.Text = Str.GetString2(11518);
            this.b2Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.b2Btn.UseVisualStyleBackColor = true;
            this.b2Btn.Click += new System.EventHandler(this.b2Btn_Click);
            // 
            // gpBeam类型2
            // 
            this.gpBeam类型2.Controls.Add(this.b5Btn);
            this.gpBeam类型2.Controls.Add(this.b28Btn);
            this.gpBeam类型2.Controls.Add(this.gpB2);
            this.gpBeam类型2.Controls.Add(this.gpBeam类型3);
            this.gpBeam类型2.Location = new System.Drawing.Point(294, 12);
            this.gpBeam类型2.Name = Str.GetString2(11526);
            this.gpBeam类型2.Size = new System.Drawing.Size(248, 166);
            this.gpBeam类型2.TabIndex = 0;
            this.gpBeam类型2.TabStop = false;
            this.gpBeam类型2.Text = Str.GetString2(11548);
            // 
            // b5Btn
            // 
            this.b5Btn.Image = global::UtilityBeam.Properties.Resources.识别梁;
            this.b5Btn.Location = new System.Drawing.Point(44, 17);
            this.b5Btn.Name = Str.GetString2(11560);
            this.b5Btn.Size = new System.Drawing.Size(39, 73);
            this.b5Btn.TabIndex = 4;
            this.b5Btn.Text = Str.GetString2(11576);
            this.b5Btn.UseVisualStyleBackColor = true;
            this.b5Btn.Click += new System.EventHandler(this.b5Btn_Click);
            // 
            // b28Btn
            // 
            this.b28Btn.Image = global::UtilityBeam.Properties.Resources.beamLayout;
            this.b28Btn.Location = new System.Drawing.Point(3, 17);
            this.b28Btn.Name = Str.GetString2(11586);
            this.b28Btn.Size = new System.Drawing.Size(39, 73);
            this.b28Btn.TabIndex = 3;
            this.b28Btn.Text = Str.GetString2(11604);
            this.b28Btn.UseVisualStyleBackColor = true;
            this.b28Btn.Click += new System.EventHandler(this.b28Btn_Click);
            // 
            // gpB2
            // 
            this.gpB2.Controls.Add(this.B1OtherBtn);
            this.gpB2.Controls.Add(this.b6Btn);
            this.gpB2.Location = new System.Drawing.Point(150, 11);
            this.gpB2.Name = Str.GetString2(11616);
            this.gpB2.Size = new System.Drawing.Size(95, 92);
            this.gpB2.TabIndex = 2;
            this.gpB2.TabStop = false;
            // 
            // B1OtherBtn
            // 
            this.B1OtherBtn.Image = global::UtilityBeam.Properties.Resources.柱线;
            this.B1OtherBtn.Location = new System.Drawing.Point(4, 45);
            this.B1OtherBtn.Name = Str.GetString2(11638);
            this.B1OtherBtn.Size = new System.Drawing.Size(85, 23);
            this.B1OtherBtn.TabIndex = 1;
            this.B1OtherBtn.Text = Str.GetString2(11656);
            this.B1OtherBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.B1OtherBtn.UseVisualStyleBackColor = true;
            this.B1OtherBtn.Click += new System.EventHandler(this.B1OtherBtn_Click);
            // 
            // b6Btn
            // 
            this.b6Btn.Image = global::UtilityBeam.Properties.Resources.gangjia;
            this.b6Btn.Location = new System.Drawing.Point(4, 16);
            this.b6Btn.Name = Str.GetString2(11668);
            this.b6Btn.Size = new System.Drawing.Size(85, 23);
            this.b6Btn.TabIndex = 0;
            this.b6Btn.Text = Str.GetString2(11686);
            this.b6Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.b6Btn.UseVisualStyleBackColor = true;
            this.b6Btn.Click += new System.EventHandler(this.b6Btn_Click);
            // 
            // gpBeam类型3
            // 
            this.gpBeam类型3.Controls.Add(this.b7Btn);
            this.gpBeam类型3.Controls.Add(this.b8Btn);
            this.gpBeam类型3.Location = new System.Drawing.Point(84, 11);
            this.gpBeam类型3.Name = Str.GetString2(11698);
            this.gpBeam类型3.Size = new System.Drawing.Size(64, 92);
            this.gpBeam类型3.TabIndex = 0;
            this.gpBeam类型3.TabStop = false;
            // 
            // b7Btn
            // 
            this.b7Btn.Image = global::UtilityBeam.Properties.Resources.pickBeam;
            this.b7Btn.Location = new System.Drawing.Point(5, 16);
            this.b7Btn.Name = Str.GetString2(11722);
            this.b7Btn.Size = new System.Drawing.Size(56, 23);
            this.b7Btn.TabIndex = 1;
            this.b7Btn.Text = Str.GetString2(11738);
            this.b7Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.b7Btn.UseVisualStyleBackColor = true;
            this.b7Btn.Click += new System.EventHandler(this.b7Btn_Click);
            // 
            // b8Btn
            // 
            this.b8Btn.Image = global::UtilityBeam.Properties.Resources.gangbanCN5;
            this.b8Btn.Location = new System.Drawing.Point(5, 43);
            this.b8Btn.Name = Str.GetString2(11746);
            this.b8Btn.Size = new System.Drawing.Size(56, 23);
            this.b8Btn.TabIndex = 0;
            this.b8Btn.Text = Str.GetString2(11760);
            this.b8Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.b8Btn.UseVisualStyleBackColor = true;
            this.b8Btn.Click += new System.EventHandler(this.b8Btn_Click);
            // 
            // gpBeam修改
            // 
            this.gpBeam修改.Controls.Add(this.b18Btn);
            this.gpBeam修改.Controls.Add(this.b19Btn);
            this.gpBeam修改.Controls.Add(this.b20Btn);
            this.gpBeam修改.Controls.Add(this.b21Btn);
            this.gpBeam修改.Controls.Add(this.b22Btn);
            this.gpBeam修改.Controls.Add(this.b23Btn);
            this.gpBeam修改.Location = new System.Drawing.Point(1067, 12);
            this.gpBeam修改.Name = Str.GetString2(11768);
            this.gpBeam修改.Size = new System.Drawing.Size(266, 166);
            this.gpBeam修改.TabIndex = 5;
            this.gpBeam修改.TabStop = false;
            this.gpBeam修改.Text = Str.GetString2(11790);
            // 
            // b18Btn
            // 
            this.b18Btn.Image = global::UtilityBeam.Properties.Resources.exportBeams44;
            this.b18Btn.Location = new System.Drawing.Point(134, 20);
            this.b18Btn.Name = Str.GetString2(11798);
            this.b18Btn.Size = new System.Drawing.Size(44, 73);
            this.b18Btn.TabIndex = 7;
            this.b18Btn.Text = Str.GetString2(11818);
            this.b18Btn.UseVisualStyleBackColor = true;
            this.b18Btn.Click += new System.EventHandler(this.b18Btn_Click);
            // 
            // b19Btn
            // 
            this.b19Btn.Image = global::UtilityBeam.Properties.Resources.calcBeams44;
            this.b19Btn.Location = new System.Drawing.Point(222, 21);
            this.b19Btn.Name = Str.GetString2(11828);
            this.b19Btn.Size = new System.Drawing.Size(44, 73);
            this.b19Btn.TabIndex = 6;
            this.b19Btn.Text = Str.GetString2(11842);
            this.b19Btn.UseVisualStyleBackColor = true;
            this.b19Btn.Click += new System.EventHandler(this.b19Btn_Click);
            // 
            // b20Btn
            // 
            this.b20Btn.Image = global::UtilityBeam.Properties.Resources.setup44;
            this.b20Btn.Location = new System.Drawing.Point(2, 20);
            this.b20Btn.Name = Str.GetString2(11854);
            this.b20Btn.Size = new System.Drawing.Size(44, 73);
            this.b20Btn.TabIndex = 3;
            this.b20Btn.Text = Str.GetString2(11868);
            this.b20Btn.UseVisualStyleBackColor = true;
            this.b20Btn.Click += new System.EventHandler(this.b20Btn_Click);
            // 
            // b21Btn
            // 
            this.b21Btn.Image = global::UtilityBeam.Properties.Resources.project44;
            this.b21Btn.Location = new System.Drawing.Point(90, 20);
            this.b21Btn.Name = Str.GetString2(11876);
            this.b21Btn.Size = new System.Drawing.Size(44, 73);
            this.b21Btn.TabIndex = 5;
            this.b21Btn.Text = Str.GetString2(11890);
            this.b21Btn.UseVisualStyleBackColor = true;
            this.b21Btn.Click += new System.EventHandler(this.b21Btn_Click);
            // 
            // b22Btn
            // 
            this.b22Btn.Image = global::UtilityBeam.Properties.Resources.calc3D44;
            this.b22Btn.Location = new System.Drawing.Point(178, 20);
            this.b22Btn.Name = Str.GetString2(11898);
            this.b22Btn.Size = new System.Drawing.Size(44, 73);
            this.b22Btn.TabIndex = 4;
            this.b22Btn.Text = Str.GetString2(11912);
            this.b22Btn.UseVisualStyleBackColor = true;
            this.b22Btn.Click += new System.EventHandler(this.b22Btn_Click);
            // 
            // b23Btn
            // 
            this.b23Btn.Image = global::UtilityBeam.Properties.Resources.beamTable44;
            this.b23Btn.Location = new System.Drawing.Point(46, 20);
            this.b23Btn.Name = Str.GetString2(11924);
            this.b23Btn.Size = new System.Drawing.Size(44, 73);
            this.b23Btn.TabIndex = 3;
            this.b23Btn.Text = Str.GetString2(11942);
            this.b23Btn.UseVisualStyleBackColor = true;
            this.b23Btn.Click += new System.EventHandler(this.b23Btn_Click);
            // 
            // gpBeam类型4
            // 
            this.gpBeam类型4.Controls.Add(this.gpB38);
            this.gpBeam类型4.Controls.Add(this.gpB12);
            this.gpBeam类型4.Controls.Add(this.gpB14);
            this.gpBeam类型4.Controls.Add(this.gpB26);
            this.gpBeam类型4.Controls.Add(this.gpB11);
            this.gpBeam类型4.Location = new System.Drawing.Point(546, 12);
            this.gpBeam类型4.Name = Str.GetString2(11954);
            this.gpBeam类型4.Size = new System.Drawing.Size(362, 166);
            this.gpBeam类型4.TabIndex = 5;
            this.gpBeam类型4.TabStop = false;
            this.gpBeam类型4.Text = Str.GetString2(11978);
            // 
            // gpB12
            // 
            this.gpB12.Controls.Add(this.b25Btn);
            this.gpB12.Controls.Add(this.b24Btn);
            this.gpB12.Location = new System.Drawing.Point(278, 11);
            this.gpB12.Name = Str.GetString2(11988);
            this.gpB12.Size = new System.Drawing.Size(76, 92);
            this.gpB12.TabIndex = 4;
            this.gpB12.TabStop = false;
            // 
            // b25Btn
            // 
            this.b25Btn.Image = global::UtilityBeam.Properties.Resources.movePoints;
            this.b25Btn.Location = new System.Drawing.Point(4, 43);
            this.b25Btn.Name = Str.GetString2(12012);
            this.b25Btn.Size = new System.Drawing.Size(67, 23);
            this.b25Btn.TabIndex = 1;
            this.b25Btn.Text = Str.GetString2(12028);
            this.b25Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.b25Btn.UseVisualStyleBackColor = true;
            this.b25Btn.Click += new System.EventHandler(this.b25Btn_Click);
            // 
            // b24Btn
            // 
            this.b24Btn.Image = global::UtilityBeam.Properties.Resources.noteText;
            this.b24Btn.Location = new System.Drawing.Point(4, 16);
            this.b24Btn.Name = Str.GetString2(12038);
            this.b24Btn.Size = new System.Drawing.Size(59, 23);
            this.b24Btn.TabIndex = 0;
            this.b24Btn.Text = Str.GetString2(12060);
            this.b24Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.b24Btn.UseVisualStyleBackColor = true;
            this.b24Btn.Click += new System.EventHandler(this.b24Btn_Click);
            // 
            // gpB14
            // 
            this.gpB14.Controls.Add(this.b15Btn);
            this.gpB14.Controls.Add(this.b13Btn);
            this.gpB14.Location = new System.Drawing.Point(140, 11);
            this.gpB14.Name = Str.GetString2(12068);
            this.gpB14.Size = new System.Drawing.Size(66, 92);
            this.gpB14.TabIndex = 3;
            this.gpB14.TabStop = false;
            // 
            // b15Btn
            // 
            this.b15Btn.Image = global::UtilityBeam.Properties.Resources.HCK_43_IMG;
            this.b15Btn.Location = new System.Drawing.Point(4, 45);
            this.b15Btn.Name = Str.GetString2(12092);
            this.b15Btn.Size = new System.Drawing.Size(59, 23);
            this.b15Btn.TabIndex = 1;
            this.b15Btn.Text = Str.GetString2(12114);
            this.b15Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.b15Btn.UseVisualStyleBackColor = true;
            this.b15Btn.Click += new System.EventHandler(this.b15Btn_Click);
            // 
            // b13Btn
            // 
            this.b13Btn.Image = global::UtilityBeam.Properties.Resources.HCK_44_IMG;
            this.b13Btn.Location = new System.Drawing.Point(4, 16);
            this.b13Btn.Name = Str.GetString2(12122);
            this.b13Btn.Size = new System.Drawing.Size(59, 23);
            this.b13Btn.TabIndex = 0;
            this.b13Btn.Text = Str.GetString2(12140);
            this.b13Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.b13Btn.UseVisualStyleBackColor = true;
            this.b13Btn.Click += new System.EventHandler(this.b13Btn_Click);
            // 
            // gpB26
            // 
            this.gpB26.Controls.Add(this.b27Btn);
            this.gpB26.Controls.Add(this.b26Btn);
            this.gpB26.Location = new System.Drawing.Point(209, 11);
            this.gpB26.Name = Str.GetString2(12148);
            this.gpB26.Size = new System.Drawing.Size(66, 92);
            this.gpB26.TabIndex = 2;
            this.gpB26.TabStop = false;
            // 
            // b27Btn
            // 
            this.b27Btn.Image = global::UtilityBeam.Properties.Resources.resetMarks;
            this.b27Btn.Location = new System.Drawing.Point(4, 45);
            this.b27Btn.Name = Str.GetString2(12172);
            this.b27Btn.Size = new System.Drawing.Size(59, 23);
            this.b27Btn.TabIndex = 1;
            this.b27Btn.Text = Str.GetString2(12186);
            this.b27Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.b27Btn.UseVisualStyleBackColor = true;
            this.b27Btn.Click += new System.EventHandler(this.b27Btn_Click);
            // 
            // b26Btn
            // 
            this.b26Btn.Image = global::UtilityBeam.Properties.Resources.showBeams;
            this.b26Btn.Location = new System.Drawing.Point(4, 16);
            this.b26Btn.Name = Str.GetString2(12194);
            this.b26Btn.Size = new System.Drawing.Size(59, 23);
            this.b26Btn.TabIndex = 0;
            this.b26Btn.Text = Str.GetString2(12208);
            this.b26Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.b26Btn.UseVisualStyleBackColor = true;
            this.b26Btn.Click += new System.EventHandler(this.b26Btn_Click);
            // 
            // gpB11
            // 
            this.gpB11.Controls.Add(this.b16Btn);
            this.gpB11.Controls.Add(this.b17Btn);
            this.gpB11.Location = new System.Drawing.Point(4, 11);
            this.gpB11.Name = Str.GetString2(12216);
            this.gpB11.Size = new System.Drawing.Size(64, 92);
            this.gpB11.TabIndex = 0;
            this.gpB11.TabStop = false;
            // 
            // b16Btn
            // 
            this.b16Btn.Image = global::UtilityBeam.Properties.Resources.连接;
            this.b16Btn.Location = new System.Drawing.Point(3, 16);
            this.b16Btn.Name = Str.GetString2(12240);
            this.b16Btn.Size = new System.Drawing.Size(59, 23);
            this.b16Btn.TabIndex = 1;
            this.b16Btn.Text = Str.GetString2(12254);
            this.b16Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.b16Btn.UseVisualStyleBackColor = true;
            this.b16Btn.Click += new System.EventHandler(this.b16Btn_Click);
            // 
            // b17Btn
            // 
            this.b17Btn.Image = global::UtilityBeam.Properties.Resources.打断;
            this.b17Btn.Location = new System.Drawing.Point(3, 43);
            this.b17Btn.Name = Str.GetString2(12262);
            this.b17Btn.Size = new System.Drawing.Size(59, 23);
            this.b17Btn.TabIndex = 0;
            this.b17Btn.Text = Str.GetString2(12276);
            this.b17Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.b17Btn.UseVisualStyleBackColor = true;
            this.b17Btn.Click += new System.EventHandler(this.b17Btn_Click);
            // 
            // gpBeam识别梁标注标高
            // 
            this.gpBeam识别梁标注标高.Controls.Add(this.b35Btn);
            this.gpBeam识别梁标注标高.Controls.Add(this.gpB36);
            this.gpBeam识别梁标注标高.Location = new System.Drawing.Point(908, 12);
            this.gpBeam识别梁标注标高.Name = Str.GetString2(12284);
            this.gpBeam识别梁标注标高.Size = new System.Drawing.Size(153, 166);
            this.gpBeam识别梁标注标高.TabIndex = 6;
            this.gpBeam识别梁标注标高.TabStop = false;
            this.gpBeam识别梁标注标高.Text = Str.GetString2(12306);
            // 
            // b35Btn
            // 
            this.b35Btn.Image = global::UtilityBeam.Properties.Resources.柱顶标高;
            this.b35Btn.Location = new System.Drawing.Point(104, 11);
            this.b35Btn.Name = Str.GetString2(12316);
            this.b35Btn.Size = new System.Drawing.Size(44, 92);
            this.b35Btn.TabIndex = 4;
            this.b35Btn.Text = Str.GetString2(12334);
            this.b35Btn.UseVisualStyleBackColor = true;
            this.b35Btn.Click += new System.EventHandler(this.b35Btn_Click);
            // 
            // gpB36
            // 
            this.gpB36.Controls.Add(this.原始标高Lbl);
            this.gpB36.Controls.Add(this.textBoxOriginalH);
            this.gpB36.Controls.Add(this.b37Btn);
            this.gpB36.Location = new System.Drawing.Point(6, 11);
            this.gpB36.Name = Str.GetString2(12346);
            this.gpB36.Size = new System.Drawing.Size(95, 92);
            this.gpB36.TabIndex = 3;
            this.gpB36.TabStop = false;
            // 
            // 原始标高Lbl
            // 
            this.原始标高Lbl.AutoSize = true;
            this.原始标高Lbl.Location = new System.Drawing.Point(6, 27);
            this.原始标高Lbl.Name = Str.GetString2(12370);
            this.原始标高Lbl.Size = new System.Drawing.Size(47, 12);
            this.原始标高Lbl.TabIndex = 1;
            this.原始标高Lbl.Text = Str.GetString2(12386);
            // 
            // textBoxOriginalH
            // 
            this.textBoxOriginalH.Location = new System.Drawing.Point(59, 24);
            this.textBoxOriginalH.Name = Str.GetString2(12400);
            this.textBoxOriginalH.Size = new System.Drawing.Size(27, 21);
            this.textBoxOriginalH.TabIndex = 2;
            this.textBoxOriginalH.Text = Str.GetString2(12414);
            this.textBoxOriginalH.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // b37Btn
            // 
            this.b37Btn.Image = global::UtilityBeam.Properties.Resources.屋面;
            this.b37Btn.Location = new System.Drawing.Point(6, 49);
            this.b37Btn.Name = Str.GetString2(12422);
            this.b37Btn.Size = new System.Drawing.Size(80, 23);
            this.b37Btn.TabIndex = 0;
            this.b37Btn.Text = Str.GetString2(12436);
            this.b37Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.b37Btn.UseVisualStyleBackColor = true;
            this.b37Btn.Click += new System.EventHandler(this.b37Btn_Click);
            // 
            // gpB38
            // 
            this.gpB38.Controls.Add(this.b39Btn);
            this.gpB38.Controls.Add(this.b40Btn);
            this.gpB38.Location = new System.Drawing.Point(71, 11);
            this.gpB38.Name = Str.GetString2(12448);
            this.gpB38.Size = new System.Drawing.Size(66, 92);
            this.gpB38.TabIndex = 4;
            this.gpB38.TabStop = false;
            // 
            // b39Btn
            // 
            this.b39Btn.Image = global::UtilityBeam.Properties.Resources.转直跨;
            this.b39Btn.Location = new System.Drawing.Point(4, 45);
            this.b39Btn.Name = Str.GetString2(12472);
            this.b39Btn.Size = new System.Drawing.Size(59, 23);
            this.b39Btn.TabIndex = 1;
            this.b39Btn.Text = Str.GetString2(12490);
            this.b39Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.b39Btn.UseVisualStyleBackColor = true;
            this.b39Btn.Click += new System.EventHandler(this.b39Btn_Click);
            // 
            // b40Btn
            // 
            this.b40Btn.Image = global::UtilityBeam.Properties.Resources.转弧跨;
            this.b40Btn.Location = new System.Drawing.Point(4, 16);
            this.b40Btn.Name = Str.GetString2(12500);
            this.b40Btn.Size = new System.Drawing.Size(59, 23);
            this.b40Btn.TabIndex = 0;
            this.b40Btn.Text = Str.GetString2(12518);
            this.b40Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.b40Btn.UseVisualStyleBackColor = true;
            this.b40Btn.Click += new System.EventHandler(this.b40Btn_Click);
            // 
            // BeamControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gpBeam识别梁标注标高);
            this.Controls.Add(this.gpBeam修改);
            this.Controls.Add(this.gpBeam类型4);
            this.Controls.Add(this.gpBeam类型2);
            this.Controls.Add(this.gpBeam平面布置图);
            this.Name = Str.GetString2(12528);
            this.Size = new System.Drawing.Size(1762, 236);
            this.gpBeam平面布置图.ResumeLayout(false);
            this.gpBeam类型1.ResumeLayout(false);
            this.gpBeam类型1.PerformLayout();
            this.gpB1.ResumeLayout(false);
            this.gpB1.PerformLayout();
            this.gpBeam类型5.ResumeLayout(false);
            this.gpBeam类型3其他布置.ResumeLayout(false);
            this.gpBeam类型2.ResumeLayout(false);
            this.gpB2.ResumeLayout(false);
            this.gpBeam类型3.ResumeLayout(false);
            this.gpBeam修改.ResumeLayout(false);
            this.gpBeam类型4.ResumeLayout(false);
            this.gpB12.ResumeLayout(false);
            this.gpB14.ResumeLayout(false);
            this.gpB26.ResumeLayout(false);
            this.gpB11.ResumeLayout(false);
            this.gpBeam识别梁标注标高.ResumeLayout(false);
            this.gpB36.ResumeLayout(false);
            this.gpB36.PerformLayout();
            this.gpB38.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Loads the current GeometryHelpers.Setup values into the controls, then wires the
        /// handlers that write edits back.
        /// </summary>
        public BeamControl() {
            components = null;
            InitializeComponent();
            textBoxOriginalH.Text = GeometryHelpers.Setup.From_BiaoGao.ToString()??"";
            textBoxOriginalH.Validated += 标高与正交图原始标高Txt_Validated;

            // Checked is set before CheckedChanged is attached, so loading the saved value does
            // not fire the handler and does not call Save again.
            this.b1JCLBtn.Checked = GeometryHelpers.Setup.IsJclEnabled;
            this.b1JCLBtn.CheckedChanged += new System.EventHandler(this.checkBoxJCL_CheckedChanged);

            this.b1ZBtn.Checked = GeometryHelpers.Setup.AutoBiaoZhuKua;
            this.b1ZBtn.CheckedChanged += new System.EventHandler(this.checkBoxZB_CheckedChanged);
        }

        /// <summary>
        /// Each toggle writes the new value into the shared setup and saves it at once. There is no
        /// separate apply step.
        /// </summary>
        void checkBoxJCL_CheckedChanged(object sender, EventArgs e) {
            GeometryHelpers.Setup.IsJclEnabled = b1JCLBtn.Checked;
            GeometryHelpers.Setup.Save();
        }

        void checkBoxZB_CheckedChanged(object sender, EventArgs e) {
            GeometryHelpers.Setup.AutoBiaoZhuKua = b1ZBtn.Checked;
            GeometryHelpers.Setup.Save();
        }

        /// <summary>
        /// Maps AttrType to a prompt string and attribute key, then hands off to Draw_ByAttr. For
        /// 柱布置属性, which has no case here, the defaults apply: the first prompt string and
        /// getType1Beam.
        /// </summary>
        static void Draw_Beam(Editor edit) {

            string commandName = Str.GetString2(9600);
            string getType = getType1Beam;
            switch (AttrType) {
                case BeamMode.梁布置属性类型1:
                    commandName = Str.GetString2(9612);
                    getType = getType1Beam;
                    break;
                case BeamMode.梁布置属性类型2:
                    commandName = Str.GetString2(9624);
                    getType = getType2Beam;
                    break;
                case BeamMode.梁布置属性类型3:
                    commandName = Str.GetString2(9636);
                    getType = getType3Beam;
                    break;
                case BeamMode.梁布置属性类型4:
                    commandName = Str.GetString2(9648);
                    getType = getType4Beam;
                    break;
            }


            // Draw_ByAttr does the picking. This method only chooses what the prompt says and
            // under which key the picked layers are saved.
            Draw_ByAttr(edit, commandName, getType);
        }

        /// <summary>
        /// Prompts for entities with a filter. On success it hides every entity on the picked
        /// layers and saves those layer names under attrName. When isEntity is set, it then
        /// recurses into the next prompt of the chain.
        /// </summary>
        static void Draw_ByAttr(Editor edit, string cName, string attrName) {
            var Result = edit.SelectEntityS(cName, delegate(Entity e) {

                // Segments and polylines are accepted for every attribute. Text is accepted only
                // for the type-4 and type-2 keys, arcs for the type-1 and pillar keys, and circles
                // only for the pillar key.
                bool selectable = (attrName == getType4Beam && e is IText)
                    || e is ISegment2D || e is IPolyline2D
                    || (attrName == getType2Beam && e is IText)
                    || (attrName == getType1Beam && e is AcArc2D)
                    || (attrName == getPillarType && (e is AcCircle2D || e is AcArc2D));
                if (!selectable)
                    return false;

                // When an entity passes the filter, every entity on its layer is made visible, so
                // the whole layer is shown around the pick.
                edit.ForEach(delegate(Entity F) {
                    if (F.Layer == e.Layer)
                        F.Visible = true;
                });
                return true;

            });


            // A pick with any status other than Normal ends the chain by clearing isEntity and
            // saves nothing.
            if (Result.Status == PromptStatus.Normal) {
                var layers = new List<string>();
                foreach (Entity item in Result.Value) {
                    if (!layers.Contains(item.Layer))
                        layers.Add(item.Layer);
                }
                // The picked layers are hidden as a whole, not only the picked entities. Later
                // prompts in the chain therefore cannot pick them again.
                edit.ForEach(delegate(Entity F) {
                    if (layers.Contains(F.Layer))
                        F.Visible = false;
                });

                // Layer names are joined with a separator from the string table. ReadLayerList
                // splits the stored value back into a list.
                string value = string.Join(Str.GetString2(9660), layers.ToArray());
                Snow.SnowAttribute.Command(Str.GetString2(9666), new object[] { attrName, value });

                // Only the four prompt strings checked below continue the chain. Any other cName
                // ends the call here, even while isEntity is true.
                if (isEntity) {
                    if (cName == Str.GetString2(9686)) {
                        Draw_ByAttr(edit, Str.GetString2(9698), getType1Beam);
                    }
                    else if (cName == Str.GetString2(9710)) {
                        Draw_ByAttr(edit, Str.GetString2(9722), getType2Beam);
                    }
                    else if (cName == Str.GetString2(9734)) {
                        Draw_ByAttr(edit, Str.GetString2(9746), getType3Beam);
                    }
                    else if (cName == Str.GetString2(9758)) {
                        // isEntity is cleared before the last recursive call, so that call saves
                        // its layers and returns without chaining again.
                        isEntity = false;
                        Draw_ByAttr(edit, Str.GetString2(9770), getType4Beam);
                    }
                }
            }
            else
                isEntity = false;

        }

        /// <summary>
        /// Beam layers are the layers stored under the type-3 attribute key.
        /// </summary>
        internal static List<string> GetBeamLayers() {

            return ReadLayerList(getType3Beam);
        }

        /// <summary>
        /// Wraps every text entity found on a type-4 layer in a Label2. Returns null, not an empty
        /// list, when no type-4 layers are stored or none of their entities is text.
        /// </summary>
        internal static List<Label2> GetTextEntities(Editor edit) {
            var data = ReadLayerList(getType4Beam);
            if (data == null || data.Count == 0)
                return null;

            var txtList = new List<Label2>();

            edit.ForEach(F => {
                if (F is IText && data.Contains(F.Layer))
                    txtList.Add(new Label2((IText)F));
            });

            return txtList.Count == 0 ? null : txtList;
        }

        /// <summary>
        /// Merges three sources: entities on the stored pillar layers plus any extra Layer names,
        /// the entities cached for this editor's EntitySHashCode, and the Pillars passed in.
        /// Returns null when the result would be empty.
        /// </summary>
        internal static List<Entity> CollectEntities(Editor edit, List<string> Layer = null, List<Entity> Pillars = null) {

            var data = ReadLayerList(getPillarType);
            if (Layer != null)
                data.AddRange(Layer);
            var List = VerClass.GetCachedEntities(edit.EntitySHashCode);
            if (Pillars != null)
                List.AddRange(Pillars);
            // This first check avoids walking the whole drawing when there are no layers to match
            // and nothing cached or passed in.
            if ((data == null || data.Count == 0) && List.Count == 0)
                return null;

            if (data != null && data.Count > 0) {
                edit.ForEach(F => {
                    if (data.Contains(F.Layer))
                        List.Add(F);
                });
            }

            return List.Count == 0 ? null : List;
        }

        /// <summary>
        /// Joins the layer names and stores them under the pillar key. An empty or null list leaves
        /// the stored value unchanged.
        /// </summary>
        static void SavePillarLayers(List<string> Layers) {
            if (Layers == null || Layers.Count == 0)
                return;

            var value = string.Join(Str.GetString2(9782), Layers.ToArray());
            Snow.SnowAttribute.Command(Str.GetString2(9788), new object[] { getPillarType, value });
        }

        /// <summary>
        /// Pillar pick loop. pickMode starts at 1, which saves whole layers. Mode 2 caches the
        /// individual picked entities instead. A typed keyword switches mode and keeps the loop
        /// going. After the loop, the beam attribute chain starts with isEntity set.
        /// </summary>
        static void Draw_Pillar(Editor edit) {
            int pickMode = 1;
            bool keyword = false;
            while (true) {
                // The prompt text is built from string-table pieces that depend on pickMode, so
                // its wording changes with the mode. The filter accepts segments, polylines and
                // circles. Only mode 1 reveals the whole layer of an entity under the cursor.
                var Result = edit.SelectEntityS(Str.GetString2(9808) + (pickMode != 2 ? Str.GetString2(9830) : "") + Str.GetString2(9840) + (pickMode != 2 ? "" : Str.GetString2(9860)), delegate(Entity e) {
                    if (e is ISegment2D || e is IPolyline2D || e is AcCircle2D) {
                        if (pickMode == 1) {
                            edit.ForEach(delegate(Entity F) {
                                if (F.Layer == e.Layer)
                                    F.Visible = true;
                            });
                        }
                        return true;
                    }
                    return false;
                });

                // A non-empty StringResult means the user typed a keyword. The regex match, parsed
                // as an int, becomes the new pickMode. A keyword that does not match leaves the
                // mode unchanged but still marks that a keyword was used.
                if (Result.StringResult != null && Result.StringResult != "") {
                    var regex = new Regex(Str.GetString2(9870));
                    var match = regex.Match(Result.StringResult);
                    if (match.Success)
                        pickMode = int.Parse(match.Value);
                    keyword = true;
                }
                else {
                    if (Result.Status != PromptStatus.Normal)
                        break;

                    // In mode 2 the picked entities themselves are cached under this editor's hash
                    // code. CollectEntities later adds them back next to the pillar-layer
                    // entities.
                    if (pickMode == 2) {
                        VerClass.CacheEntities(edit.EntitySHashCode, Result.Value.ToList());
                    }
                    else {
                        var layers = new List<string>();
                        foreach (Entity item in Result.Value) {
                            if (!layers.Contains(item.Layer))
                                layers.Add(item.Layer);
                        }
                        edit.ForEach(F => {
                            if (layers.Contains(F.Layer))
                                F.Visible = false;
                        });
                        SavePillarLayers(layers);
                    }
                    // Without a keyword, one pick ends the loop. Once a keyword has been typed,
                    // the loop keeps prompting until a pick returns a status other than Normal.
                    if (!keyword)
                        break;
                }
            }
            // Whether the loop ends by a pick or by a cancel, the beam chain starts at the type-1
            // attribute, and isEntity makes Draw_ByAttr continue through the later prompts.
            isEntity = true;
            AttrType = BeamMode.梁布置属性类型1;
            Draw_ByAttr(edit, Str.GetString2(9884), getType1Beam);
        }

        /// <summary>
        /// Each layout handler below first requires the drawing returned by GetDrawOrWarn, then
        /// sets AttrType, then queues the command on that drawing.
        /// </summary>
        void b4Btn_Click(object sender, EventArgs e) {
            var draw = GetDrawOrWarn();
            if (draw == null)
                return;

            AttrType = BeamMode.柱布置属性;
            draw.Command(Draw_Pillar, true);
        }

        /// <summary>
        /// Button numbers do not follow mode numbers: b2 sets type 1, b9 type 2, b1 type 3 and b3
        /// type 4.
        /// </summary>
        void b2Btn_Click(object sender, EventArgs e) {
            var draw = GetDrawOrWarn();
            if (draw == null)
                return;

            AttrType = BeamMode.梁布置属性类型1;
            draw.Command(Draw_Beam, true);
        }

        void b9Btn_Click(object sender, EventArgs e) {
            var draw = GetDrawOrWarn();
            if (draw == null)
                return;

            AttrType = BeamMode.梁布置属性类型2;
            draw.Command(Draw_Beam, true);
        }

        void b3Btn_Click(object sender, EventArgs e) {
            var draw = GetDrawOrWarn();
            if (draw == null)
                return;

            AttrType = BeamMode.梁布置属性类型4;
            draw.Command(Draw_Beam, true);
        }

        void b1Btn_Click(object sender, EventArgs e) {
            var draw = GetDrawOrWarn();
            if (draw == null)
                return;

            AttrType = BeamMode.梁布置属性类型3;
            draw.Command(Draw_Beam, true);
        }

        void b35Btn_Click(object sender, EventArgs e) {
            var draw = GetDrawOrWarn();
            if (draw == null)
                return;
            draw.Command(BeamCommands.ApplyWallAreas, true);
        }

        /// <summary>
        /// Reads the stored string for attrName through the host command. A null result gives an
        /// empty list. Otherwise the string is split on the string-table pattern, the reverse of
        /// the join in Draw_ByAttr and SavePillarLayers.
        /// </summary>
        internal static List<string> ReadLayerList(string attrName) {
            var str = Snow.SnowAttribute.Command(Str.GetString2(9896), attrName);
            if (str == null)
                return new List<string>();

            return Regex.Split((string)str, Str.GetString2(9916)).ToList();
        }

        /// <summary>
        /// Positional array in this order: type 1, pillar, type 3, type 2. Readers of
        /// RooGarvoria.LayerSettings index it by position, so the order must not change. Type-4
        /// layers are not included.
        /// </summary>
        internal static object[] BuildLayerSettings() {
            object[] obj = new object[] { 
                ReadLayerList(getType1Beam), 
                ReadLayerList(getPillarType), 
                ReadLayerList(getType3Beam), 
                ReadLayerList(getType2Beam) };
            return obj;
        }

        void b28Btn_Click(object sender, EventArgs e) {

            var draw = GetDrawOrWarn();
            if (draw == null)
                return;

            // The target drawing is put in a static field before the command is queued, so
            // RunBeamCommand can reach it when it runs.
            BeamLayoutBuilder.Drawing = draw;
            draw.Command(BeamLayoutBuilder.RunBeamCommand, true);
        }

        void b5Btn_Click(object sender, EventArgs e) {
            var draw = GetDrawOrWarn();
            if (draw == null)
                return;
            // LayerSettings is rebuilt from the stored attributes on every click, so the command
            // sees layers picked since the last run.
            RooGarvoria.LayerSettings = BuildLayerSettings();
            draw.Command(BeamCommands.HideEntitiesByLayer, true);
        }

        void b7Btn_Click(object sender, EventArgs e) {
            var draw = GetDrawOrWarn();
            if (draw == null)
                return;
            RooGarvoria.LayerSettings = BuildLayerSettings();
            draw.Command(RooGarvoria.PickBeamFromLine, true);
        }

        void b8Btn_Click(object sender, EventArgs e) {
            var draw = GetDrawOrWarn();
            if (draw == null)
                return;
            RooGarvoria.LayerSettings = BuildLayerSettings();
            draw.Command(RooGarvoria.CreateBeamFromSelection, true);
        }

        void b6Btn_Click(object sender, EventArgs e) {
            var draw = GetDrawOrWarn();
            if (draw == null)
                return;
            RooGarvoria.LayerSettings = BuildLayerSettings();
            draw.Command(ZhuWall.SelectWallStickLines, true);
        }

        void B1OtherBtn_Click(object sender, EventArgs e) {
            var draw = GetDrawOrWarn();
            if (draw == null)
                return;
            draw.Command(ZhuWall.DrawWall, true);
        }

        /// <summary>
        /// Uses the active form's XuanFuName when the form is open. That form must implement IShow
        /// or the cast throws. With no live form, the drawing is requested from the host command.
        /// </summary>
        internal static SnowDraw GetActiveDraw() {
            if (VerClass.ActiveForm == null || VerClass.ActiveForm.IsDisposed)
                return (SnowDraw)Snow.SnowAttribute.Command(Str.GetString2(9924), null);

            return ((IShow)VerClass.ActiveForm).XuanFuName;
        }


        //参数设置
        void b20Btn_Click(object sender, EventArgs e) {
            ShowSetupDialog();
        }

        /// <summary>
        /// TopMost is cleared first so the modal dialog is not hidden behind the active form. After
        /// OK, every beam window that is still open refreshes its toggle state from the new
        /// settings.
        /// </summary>
        internal static void ShowSetupDialog() {
            if (VerClass.ActiveForm != null)
                VerClass.ActiveForm.TopMost = false;

            var form = new SetupForm();
            if (form.ShowDialog() == DialogResult.OK) {
                if (VerClass.BeamDrawFormWindow != null && VerClass.BeamDrawFormWindow.IsDisposed == false)
                    VerClass.BeamDrawFormWindow.RefreshToggleButtons();

                if (VerClass.FoldedBeamFormWindow != null && VerClass.FoldedBeamFormWindow.IsDisposed == false)
                    VerClass.FoldedBeamFormWindow.RefreshToolStates();

                if (VerClass.RoofBeamFormWindow != null && VerClass.RoofBeamFormWindow.IsDisposed == false)
                    VerClass.RoofBeamFormWindow.UpdateToggleStates();
            }
        }

        void b23Btn_Click(object sender, EventArgs e) {
            RunTableCommand();
        }

        /// <summary>
        /// Recalculates the active drawing or view. The branch is chosen by the drawing's Name. A
        /// fresh LogReporter in VerClass.CurrentSelection collects errors during the run. Every
        /// early exit clears it, and the end of the method shows it and clears it.
        /// </summary>
        internal static void RunTableCommand() {
            var draw = GetActiveDraw();
            if (draw == null)
                return;

            // The reporter must exist before any branch runs, because the catch blocks below write
            // into it.
            VerClass.CurrentSelection = new LogReporter();

            string name = draw.Name;
            if (name == Str.GetString2(9950)) {
                draw.Command(BeamCommands.CreateBeams, true);
            }
            else if (name == Str.GetString2(9970)) {
                if (GarvoriaFrom.CurrentView == null) {
                    MessageBox.Show(Str.GetString2(10048));
                    VerClass.CurrentSelection = null;
                    return;
                }
                VerClass.BeamDrawFormWindow.SetToolbarEnabled(true);
                try {
                    // The branch refuses to recalculate when either the current view or its backup
                    // view is locked, and it shows a message instead.
                    if (GarvoriaFrom.CurrentView.IsLocked() || (VerClass.BeamDrawFormWindow.BackupView != null && VerClass.BeamDrawFormWindow.BackupView.IsLocked())) {
                        MessageBox.Show(Str.GetString2(10064));
                        VerClass.CurrentSelection = null;
                        return;
                    }

                    BeamCalc.RecalculateBeamGangJin(GarvoriaFrom.CurrentView);
                }
                catch (Exception ex) {
                    // A failed recalculation is logged as an error against the view and committed.
                    // Execution then goes on to reload, so the drawing still shows the view's
                    // current entities.
                    VerClass.CurrentSelection.AddMessage(Str.GetString2(10126) + ex.Message, GarvoriaFrom.CurrentView, LogType.Error);
                    VerClass.CurrentSelection.CommitBuffer();
                }
                // The view editor's entities are copied into the drawing and all are shown, so the
                // drawing reflects the recalculated result.
                draw.LoadEntityS(GarvoriaFrom.CurrentView.editor.GetEntities());
                draw.ShowAll();
                // stateHolder receives the last reporter buffer, or null when none was committed.
                // With a failure, that is the buffer just committed by the catch block.
                if (VerClass.BeamDrawFormWindow != null && VerClass.BeamDrawFormWindow.IsDisposed == false)
                    if (VerClass.BeamDrawFormWindow.stateHolder != null)
                        VerClass.BeamDrawFormWindow.stateHolder(VerClass.CurrentSelection.Buffers == null || VerClass.CurrentSelection.Buffers.Count == 0 ? null : VerClass.CurrentSelection.Buffers.Last());
            }
            else if (name == Str.GetString2(9992)) {
                if (GarvoriaZheForm.CurrentView == null) {
                    MessageBox.Show(Str.GetString2(10138));
                    VerClass.CurrentSelection = null;
                    return;
                }
                try {
                    if (GarvoriaZheForm.CurrentView.IsLocked()) {
                        MessageBox.Show(Str.GetString2(10154));
                        VerClass.CurrentSelection = null;
                        return;
                    }
                    BeamCalc.RecalculateHorizontalFoldBeam(GarvoriaZheForm.CurrentView);
                }
                catch (System.Exception) {
                    VerClass.CurrentSelection.AddMessage(Str.GetString2(10216), GarvoriaZheForm.CurrentView, LogType.Error);
                    VerClass.CurrentSelection.CommitBuffer();
                }
                draw.LoadEntityS(GarvoriaZheForm.CurrentView.editor.GetEntities());
                draw.ShowAll();
            }
            else if (name == Str.GetString2(10020)) {
                if (GarvoriaRooForm.CurrentData == null) {
                    MessageBox.Show(Str.GetString2(10228));
                    VerClass.CurrentSelection = null;
                    return;
                }
                try {
                    if (GarvoriaRooForm.CurrentData.IsLocked()) {
                        MessageBox.Show(Str.GetString2(10244));
                        VerClass.CurrentSelection = null;
                        return;
                    }
                    BeamCalc.RecalculateRoofFoldBeam(GarvoriaRooForm.CurrentData);
                }
                catch (System.Exception) {
                    VerClass.CurrentSelection.AddMessage(Str.GetString2(10306), GarvoriaRooForm.CurrentData, LogType.Error);
                    VerClass.CurrentSelection.CommitBuffer();
                }
                draw.LoadEntityS(GarvoriaRooForm.CurrentData.editor.GetEntities());
                draw.ShowAll();
            }

            // For one drawing name the reporter is left in place and not shown here. For every
            // other name, collected errors are shown and the reporter is cleared.
            if (draw.Name != Str.GetString2(10318)) {
                if (VerClass.CurrentSelection != null)
                    VerClass.CurrentSelection.ShowErrors(false);
                VerClass.CurrentSelection = null;

            }

        }

        void b22Btn_Click(object sender, EventArgs e) {
            ShowCalcPanel();
        }

        /// <summary>
        /// Opens or reuses the 3D window that matches the active drawing's name. A window that is
        /// missing or disposed is recreated. The three reused view windows are also passed to the
        /// host command before their content is loaded.
        /// </summary>
        internal static void ShowCalcPanel() {
            var draw = GetActiveDraw();
            if (draw == null)
                return;

            string name = draw.Name;
            if (name == Str.GetString2(10338)) {
                // Only this window is created, positioned and shown here. Rebuild then runs on
                // every click, whether the window is new or reused.
                if (VerClass.AllBeamForm3DWindow == null || VerClass.AllBeamForm3DWindow.IsDisposed) {
                    VerClass.AllBeamForm3DWindow = new AllForm3D();
                    VerClass.AllBeamForm3DWindow.StartPosition = FormStartPosition.CenterScreen;
                    VerClass.AllBeamForm3DWindow.ShowInTaskbar = true;
                    VerClass.AllBeamForm3DWindow.ShowIcon = false;
                    VerClass.AllBeamForm3DWindow.TopMost = true;
                    VerClass.AllBeamForm3DWindow.Show();
                }
                VerClass.AllBeamForm3DWindow.Rebuild(draw);
            }
            else if (name == Str.GetString2(10358)) {
                if (VerClass.BeamForm3DWindow == null || VerClass.BeamForm3DWindow.IsDisposed)
                    VerClass.BeamForm3DWindow = new GarvoriaForm3D();

                Snow.SnowAttribute.Command(Str.GetString2(10436), VerClass.BeamForm3DWindow);

                VerClass.BeamForm3DWindow.ShowUtilityView(GarvoriaFrom.CurrentView, draw);
            }
            else if (name == Str.GetString2(10380)) {
                if (VerClass.FlatBeamForm3DWindow == null || VerClass.FlatBeamForm3DWindow.IsDisposed)
                    VerClass.FlatBeamForm3DWindow = new PingGarvoriaForm3D();

                Snow.SnowAttribute.Command(Str.GetString2(10454), VerClass.FlatBeamForm3DWindow);

                VerClass.FlatBeamForm3DWindow.ShowEntity(GarvoriaZheForm.CurrentView);
            }
            else if (name == Str.GetString2(10408)) {
                if (VerClass.RoofBeamForm3DWindow == null || VerClass.RoofBeamForm3DWindow.IsDisposed)
                    VerClass.RoofBeamForm3DWindow = new RooGarvoriaForm3D();

                Snow.SnowAttribute.Command(Str.GetString2(10472), VerClass.RoofBeamForm3DWindow);

                VerClass.RoofBeamForm3DWindow.LoadModel(GarvoriaRooForm.CurrentData);
            }

        }

        void b21Btn_Click(object sender, EventArgs e) {
            RunPartDialog();
        }

        /// <summary>
        /// Warns and stops when no drawing is active or the active drawing has one excluded name.
        /// Otherwise it queues PrintRegion on that drawing.
        /// </summary>
        internal static void RunPartDialog() {
            var draw = GetActiveDraw();

            if (draw == null || (draw != null && draw.Name == Str.GetString2(10490))) {
                MessageBox.Show(Str.GetString2(10510), Str.GetString2(10540), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            else
                draw.Command(BeamCommands.PrintRegion, true);
        }

        void b19Btn_Click(object sender, EventArgs e) {
            RunDrawTool();
        }

        /// <summary>
        /// Builds the rebar book for the active view. Each branch stops silently when its view,
        /// editor or rebar view entities are missing. Exceptions are shown together with this
        /// method's name.
        /// </summary>
        internal static void RunDrawTool() {
            var draw = GetActiveDraw();
            if (draw == null)
                return;

            string name = draw.Name;
            if (name == Str.GetString2(10552)) {
                draw.Command(BeamCommands.CalculateBeams, true);
            }
            else if (name == Str.GetString2(10572)) {
                if (GarvoriaFrom.CurrentView == null)
                    return;
                if (GarvoriaFrom.CurrentView.editor == null)
                    return;
                // When the draw menu is disabled, this branch stops with a message instead of
                // silently.
                if (!VerClass.BeamDrawFormWindow.IsDrawMenuEnabled()) {
                    MessageBox.Show(Str.GetString2(10650), Str.GetString2(10672), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                if (GarvoriaFrom.CurrentView.editor.GetEntities().Count(F => F is RingJinView || F is ChangGangJinView) == 0)
                    return;
                // With no PartitionLine entities, the book is built with part -1. Otherwise
                // PartForm lets the user pick one of partCount parts, and Cancel builds nothing.
                int partCount = GarvoriaFrom.CurrentView.editor.GetEntities().Count(F => F is PartitionLine);
                try {
                    if (partCount == 0)
                        GarvoriaFrom.CurrentView.editor.BuildNormalBook(null, -1);
                    else {
                        if (VerClass.ActiveForm != null)
                            VerClass.ActiveForm.TopMost = false;
                        var form = new PartForm(partCount);
                        if (form.ShowDialog() == DialogResult.OK)
                            GarvoriaFrom.CurrentView.editor.BuildNormalBook(null, form.Part);
                    }
                    // The window's stateHolder is reset with null after this branch, including
                    // when the part dialog was cancelled.
                    if (VerClass.BeamDrawFormWindow != null && VerClass.BeamDrawFormWindow.IsDisposed == false && VerClass.BeamDrawFormWindow.stateHolder != null)
                        VerClass.BeamDrawFormWindow.stateHolder(null);
                }
                catch (Exception ex) {
                    MessageBox.Show(Str.GetString2(10684) + ex.Message + Str.GetString2(10698) + System.Reflection.MethodBase.GetCurrentMethod().Name, Str.GetString2(10704));
                }
            }
            else if (name == Str.GetString2(10594)) {
                if (GarvoriaZheForm.CurrentView == null)
                    return;
                if (GarvoriaZheForm.CurrentView.editor == null)
                    return;
                // The folded and roof branches have no partition step. They need at least one
                // matching rebar view entity and then build their book directly.
                if (GarvoriaZheForm.CurrentView.editor.GetEntities().Count(F => F is PingRingJinView || F is PingGangJinView) == 0)
                    return;
                try {
                    GarvoriaZheForm.CurrentView.editor.BuildZheBook(null);
                }
                catch (Exception ex) {
                    MessageBox.Show(Str.GetString2(10716) + ex.Message + Str.GetString2(10730) + System.Reflection.MethodBase.GetCurrentMethod().Name, Str.GetString2(10736));
                }
            }
            else if (name == Str.GetString2(10622)) {
                if (GarvoriaRooForm.CurrentData == null)
                    return;
                if (GarvoriaRooForm.CurrentData.editor == null)
                    return;
                if (GarvoriaRooForm.CurrentData.editor.GetEntities().Count(F => F is RooRingJinView || F is RooGangJinView) == 0)
                    return;
                try {
                    GarvoriaRooForm.CurrentData.editor.BuildRooBook(null);
                }
                catch (Exception ex) {
                    MessageBox.Show(Str.GetString2(10748) + ex.Message + Str.GetString2(10762) + System.Reflection.MethodBase.GetCurrentMethod().Name, Str.GetString2(10768));
                }
            }
        }

        void b18Btn_Click(object sender, EventArgs e) {
            MarkElevation();
        }

        /// <summary>
        /// Exports the beams of the active drawing. Each view branch casts its current view to
        /// RooGarvoria and exports it as a single-item list.
        /// </summary>
        internal static void MarkElevation() {
            var draw = GetActiveDraw();
            if (draw == null)
                return;

            string name = draw.Name;
            if (name == Str.GetString2(10780)) {
                draw.Command(BeamCommands.ExportBeamsToDwg, true);
            }
            else if (name == Str.GetString2(10800)) {
                // When the current view is null, this branch does nothing and shows no message.
                if (GarvoriaFrom.CurrentView != null)
                    BeamCommands.ShowDwgExportForm(new List<RooGarvoria> { (RooGarvoria)GarvoriaFrom.CurrentView }, null);
            }
            else if (name == Str.GetString2(10822)) {
                if (GarvoriaZheForm.CurrentView != null)
                    BeamCommands.ShowDwgExportForm(new List<RooGarvoria> { (RooGarvoria)GarvoriaZheForm.CurrentView }, null);
            }
            else if (name == Str.GetString2(10850)) {
                if (GarvoriaRooForm.CurrentData != null)
                    BeamCommands.ShowDwgExportForm(new List<RooGarvoria> { (RooGarvoria)GarvoriaRooForm.CurrentData }, null);
            }
        }

        /// <summary>
        /// b16, b17, b40, b39, b26, b25 and b37 all run only on the drawing accepted by
        /// GetDrawOrWarn and only queue one command.
        /// </summary>
        void b16Btn_Click(object sender, EventArgs e) {
            var draw = GetDrawOrWarn();
            if (draw == null)
                return;
            draw.Command(BeamCommands.JoinRidges, true);
        }

        void b17Btn_Click(object sender, EventArgs e) {
            var draw = GetDrawOrWarn();
            if (draw == null)
                return;
            draw.Command(BeamCommands.EditRidgeNodes, true);
        }

        void b40Btn_Click(object sender, EventArgs e) {
            var draw = GetDrawOrWarn();
            if (draw == null)
                return;
            draw.Command(BeamCommands.ClearBeamSlope, true);
        }

        void b39Btn_Click(object sender, EventArgs e) {
            var draw = GetDrawOrWarn();
            if (draw == null)
                return;
            draw.Command(BeamCommands.ClearBeamHeight, true);
        }

        void b26Btn_Click(object sender, EventArgs e) {
            var draw = GetDrawOrWarn();
            if (draw == null)
                return;
            draw.Command(BeamCommands.ShowBeams, true);
        }

        /// <summary>
        /// b13 passes true (lock) and b15 passes false (unlock).
        /// </summary>
        void b13Btn_Click(object sender, EventArgs e) {
            SetVisibleState(true);
        }

        void b15Btn_Click(object sender, EventArgs e) {
            SetVisibleState(false);
        }

        /// <summary>
        /// Despite the name, true locks and false unlocks. The plain drawing uses LockBeams or
        /// UnlockBeams. Each view sets its lock flag, and the view's lock button is then refreshed
        /// through GarvoriaFrom.LoadLock.
        /// </summary>
        internal static void SetVisibleState(bool state) {
            var draw = GetActiveDraw();
            if (draw == null)
                return;

            string name = draw.Name;
            if (name == Str.GetString2(10878)) {
                if (state)
                    draw.Command(BeamCommands.LockBeams, true);
                else
                    draw.Command(BeamCommands.UnlockBeams, true);
            }
            else if (name == Str.GetString2(10898)) {
                if (GarvoriaFrom.CurrentView == null)
                    return;
                // The backup view is locked together with the current view, which keeps both in
                // the state that RunTableCommand checks.
                GarvoriaFrom.CurrentView.SetLocked(state);
                if (VerClass.BeamDrawFormWindow.BackupView != null)
                    VerClass.BeamDrawFormWindow.BackupView.SetLocked(state);
                GarvoriaFrom.LoadLock(VerClass.BeamDrawFormWindow.lockButton, GarvoriaFrom.CurrentView);
            }
            else if (name == Str.GetString2(10920)) {
                if (GarvoriaZheForm.CurrentView == null)
                    return;
                GarvoriaZheForm.CurrentView.SetLocked(state);
                GarvoriaFrom.LoadLock(VerClass.FoldedBeamFormWindow.toolButtonLock, GarvoriaZheForm.CurrentView);
            }
            else if (name == Str.GetString2(10948)) {
                if (GarvoriaRooForm.CurrentData == null)
                    return;
                GarvoriaRooForm.CurrentData.SetLocked(state);
                GarvoriaFrom.LoadLock(VerClass.RoofBeamFormWindow.lockToolButton, GarvoriaRooForm.CurrentData);
            }

        }

        /// <summary>
        /// Clears the edit entities of the view named by the active drawing and then reloads that
        /// view into its window, so the window no longer shows the cleared marks.
        /// </summary>
        void b27Btn_Click(object sender, EventArgs e) {
            var draw = GetActiveDraw();
            if (draw == null)
                return;

            string name = draw.Name;
            if (name == Str.GetString2(10976)) {
                draw.Command(BeamCommands.ClearBeamMarks, true);
            }
            else if (name == Str.GetString2(10996)) {
                GarvoriaFrom.CurrentView.ClearEditEntities();
                VerClass.BeamDrawFormWindow.LoadView(GarvoriaFrom.CurrentView, VerClass.BeamDrawFormWindow.BackupView);
            }
            else if (name == Str.GetString2(11018)) {
                GarvoriaZheForm.CurrentView.ClearEditEntities();
                VerClass.FoldedBeamFormWindow.AddEntity(GarvoriaZheForm.CurrentView);
            }
            else if (name == Str.GetString2(11046)) {
                GarvoriaRooForm.CurrentData.ClearEditEntities();
                VerClass.RoofBeamFormWindow.AddEntity(GarvoriaRooForm.CurrentData);
            }

        }

        void b25Btn_Click(object sender, EventArgs e) {
            var draw = GetDrawOrWarn();
            if (draw != null)
                draw.Command(BeamCommands.MoveBeamPoints, true);
        }

        void b37Btn_Click(object sender, EventArgs e) {
            var draw = GetDrawOrWarn();
            if (draw != null)
                draw.Command(UtilityRooFing.Draw_Tool_RooFingArea, true);
        }

        /// <summary>
        /// Text that does not parse is ignored. The setting stays as it was and the box keeps the
        /// invalid text.
        /// </summary>
        void 标高与正交图原始标高Txt_Validated(object sender, EventArgs e) {
            double value;
            if (!double.TryParse(textBoxOriginalH.Text, out value))
                return;
            // Stored rounded to three decimals. For example, 3.14159 becomes 3.142 before Save.
            GeometryHelpers.Setup.From_BiaoGao = Math.Round(value, 3);
            GeometryHelpers.Setup.Save();
        }

        /// <summary>
        /// Inserting note text is allowed only when the active drawing has one of three names. Any
        /// other drawing returns silently.
        /// </summary>
        void b24Btn_Click(object sender, EventArgs e) {
            var draw = GetActiveDraw();
            if (draw == null)
                return;

            string name = draw.Name;
            if (name != Str.GetString2(11074) && name != Str.GetString2(11096) && name != Str.GetString2(11124))
                return;
            draw.Command(BeamRebarCommands.InsertNoteText, true);
        }

        /// <summary>
        /// Returns the host's drawing only when its Name equals one fixed string. Otherwise it
        /// shows a warning and returns null, and every caller then stops.
        /// </summary>
        internal static SnowDraw GetDrawOrWarn() {
            var draw = (SnowDraw)Snow.SnowAttribute.Command(Str.GetString2(11152), null);
            if (draw == null || (draw != null && draw.Name != Str.GetString2(11178))) {
                MessageBox.Show(Str.GetString2(11198), Str.GetString2(11226), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
            return draw;
        }
    }
}
