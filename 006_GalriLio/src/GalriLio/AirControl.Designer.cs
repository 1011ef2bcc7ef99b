namespace GalriLio
{
    partial class AirControl
    {
        /// <summary> 
        /// 设计器所需的组件容器。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 释放所用的资源。
        /// </summary>
        /// <param name="disposing">为 true 时释放托管资源。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所必需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.Button_RibVertList = new System.Windows.Forms.Button();
            this.Button_VertList = new System.Windows.Forms.Button();
            this.FillBlank = new System.Windows.Forms.Button();
            this.RibClear = new System.Windows.Forms.Button();
            this.ClearCalc1 = new System.Windows.Forms.Button();
            this.Button_v = new System.Windows.Forms.Button();
            this.Button_x3 = new System.Windows.Forms.Button();
            this.RebarSet = new System.Windows.Forms.Button();
            this.Button_RibVert = new System.Windows.Forms.Button();
            this.Button_use = new System.Windows.Forms.Button();
            this.Button_RecoverVert = new System.Windows.Forms.Button();
            this.groupBox5.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.groupBox16.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.RebarSet);
            this.groupBox5.Controls.Add(this.Button_RibVert);
            this.groupBox5.Controls.Add(this.Button_use);
            this.groupBox5.Controls.Add(this.Button_RecoverVert);
            this.groupBox5.Location = new System.Drawing.Point(12, 2);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(153, 97);
            this.groupBox5.TabIndex = 9;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "增强剪力墙";
            // 
            // groupBox13
            // 
            this.groupBox13.Controls.Add(this.FillBlank);
            this.groupBox13.Controls.Add(this.RibClear);
            this.groupBox13.Controls.Add(this.ClearCalc1);
            this.groupBox13.Controls.Add(this.Button_v);
            this.groupBox13.Controls.Add(this.Button_x3);
            this.groupBox13.Location = new System.Drawing.Point(171, 2);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Size = new System.Drawing.Size(171, 97);
            this.groupBox13.TabIndex = 10;
            this.groupBox13.TabStop = false;
            this.groupBox13.Text = "增强剪力墙";
            // 
            // groupBox16
            // 
            this.groupBox16.Controls.Add(this.Button_RibVertList);
            this.groupBox16.Controls.Add(this.Button_VertList);
            this.groupBox16.Location = new System.Drawing.Point(348, 2);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Size = new System.Drawing.Size(79, 97);
            this.groupBox16.TabIndex = 11;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "增强剪力墙";
            // 
            // Button_RibVertList
            // 
            this.Button_RibVertList.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Button_RibVertList.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Button_RibVertList.Image = global::GalriLio.Properties.Resources.人防表查看;
            this.Button_RibVertList.Location = new System.Drawing.Point(44, 20);
            this.Button_RibVertList.Name = "Button_RibVertList";
            this.Button_RibVertList.Size = new System.Drawing.Size(32, 60);
            this.Button_RibVertList.TabIndex = 3;
            this.Button_RibVertList.Tag = "增强统计";
            this.Button_RibVertList.Text = "增强统计";
            this.Button_RibVertList.UseVisualStyleBackColor = true;
            this.Button_RibVertList.Click += new System.EventHandler(this.Button_RibVertList_Click);
            // 
            // Button_VertList
            // 
            this.Button_VertList.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Button_VertList.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Button_VertList.Image = global::GalriLio.Properties.Resources.人防表;
            this.Button_VertList.Location = new System.Drawing.Point(6, 20);
            this.Button_VertList.Name = "Button_VertList";
            this.Button_VertList.Size = new System.Drawing.Size(32, 60);
            this.Button_VertList.TabIndex = 0;
            this.Button_VertList.Tag = "画剪力墙列表";
            this.Button_VertList.Text = "剪力墙统计(&V)";
            this.Button_VertList.UseVisualStyleBackColor = true;
            this.Button_VertList.Click += new System.EventHandler(this.Button_VertList_Click);
            // 
            // FillBlank
            // 
            this.FillBlank.Image = global::GalriLio.Properties.Resources.右弯钩;
            this.FillBlank.Location = new System.Drawing.Point(102, 18);
            this.FillBlank.Name = "FillBlank";
            this.FillBlank.Size = new System.Drawing.Size(32, 60);
            this.FillBlank.TabIndex = 10;
            this.FillBlank.Tag = "查看大样";
            this.FillBlank.Text = "查看大样";
            this.FillBlank.UseVisualStyleBackColor = true;
            this.FillBlank.Click += new System.EventHandler(this.RebarFill_Click);
            // 
            // RibClear
            // 
            this.RibClear.Image = global::GalriLio.Properties.Resources.左弯钩;
            this.RibClear.Location = new System.Drawing.Point(70, 18);
            this.RibClear.Name = "RibClear";
            this.RibClear.Size = new System.Drawing.Size(32, 60);
            this.RibClear.TabIndex = 9;
            this.RibClear.Tag = "清空后处理";
            this.RibClear.Text = "清空后处理";
            this.RibClear.UseVisualStyleBackColor = true;
            this.RibClear.Click += new System.EventHandler(this.RibClear_Click);
            // 
            // ClearCalc1
            // 
            this.ClearCalc1.Image = global::GalriLio.Properties.Resources.清空配筋;
            this.ClearCalc1.Location = new System.Drawing.Point(134, 18);
            this.ClearCalc1.Name = "ClearCalc1";
            this.ClearCalc1.Size = new System.Drawing.Size(32, 60);
            this.ClearCalc1.TabIndex = 8;
            this.ClearCalc1.Tag = "清空计算值";
            this.ClearCalc1.Text = "清空计算值";
            this.ClearCalc1.UseVisualStyleBackColor = true;
            this.ClearCalc1.Click += new System.EventHandler(this.ClearCalc1_Click);
            // 
            // Button_v
            // 
            this.Button_v.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Button_v.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Button_v.Image = global::GalriLio.Properties.Resources.剪力墙模式1;
            this.Button_v.Location = new System.Drawing.Point(38, 18);
            this.Button_v.Name = "Button_v";
            this.Button_v.Size = new System.Drawing.Size(32, 60);
            this.Button_v.TabIndex = 4;
            this.Button_v.Tag = "增强剪力墙模式";
            this.Button_v.Text = "增强剪力墙模式";
            this.Button_v.UseVisualStyleBackColor = true;
            this.Button_v.Click += new System.EventHandler(this.Button_v_Click);
            // 
            // Button_x3
            // 
            this.Button_x3.Image = global::GalriLio.Properties.Resources.剪力墙模式3;
            this.Button_x3.Location = new System.Drawing.Point(6, 18);
            this.Button_x3.Name = "Button_x3";
            this.Button_x3.Size = new System.Drawing.Size(32, 60);
            this.Button_x3.TabIndex = 7;
            this.Button_x3.Tag = "不连接剪力墙模式";
            this.Button_x3.Text = "不连接剪力墙模式";
            this.Button_x3.UseVisualStyleBackColor = true;
            this.Button_x3.Click += new System.EventHandler(this.Button_x3_Click);
            // 
            // RebarSet
            // 
            this.RebarSet.Image = global::GalriLio.Properties.Resources.SetupIcon;
            this.RebarSet.Location = new System.Drawing.Point(115, 20);
            this.RebarSet.Name = "RebarSet";
            this.RebarSet.Size = new System.Drawing.Size(32, 60);
            this.RebarSet.TabIndex = 9;
            this.RebarSet.Tag = "剪力墙逐根校核";
            this.RebarSet.Text = "墙体信息";
            this.RebarSet.UseVisualStyleBackColor = true;
            this.RebarSet.Click += new System.EventHandler(this.RebarCalc_Click);
            // 
            // Button_RibVert
            // 
            this.Button_RibVert.Image = global::GalriLio.Properties.Resources.剪力墙模式3;
            this.Button_RibVert.Location = new System.Drawing.Point(77, 20);
            this.Button_RibVert.Name = "Button_RibVert";
            this.Button_RibVert.Size = new System.Drawing.Size(32, 60);
            this.Button_RibVert.TabIndex = 8;
            this.Button_RibVert.Tag = "画增强剪力墙";
            this.Button_RibVert.Text = "增强剪力墙";
            this.Button_RibVert.UseVisualStyleBackColor = true;
            this.Button_RibVert.Click += new System.EventHandler(this.Button_RibVert_Click);
            // 
            // Button_use
            // 
            this.Button_use.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Button_use.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Button_use.Image = global::GalriLio.Properties.Resources.模板列表;
            this.Button_use.Location = new System.Drawing.Point(6, 20);
            this.Button_use.Name = "Button_use";
            this.Button_use.Size = new System.Drawing.Size(32, 60);
            this.Button_use.TabIndex = 2;
            this.Button_use.Tag = "剪力墙计算";
            this.Button_use.Text = "[v]剪力墙计算";
            this.Button_use.UseVisualStyleBackColor = true;
            this.Button_use.Click += new System.EventHandler(this.Help_MouseClick);
            // 
            // Button_RecoverVert
            // 
            this.Button_RecoverVert.Image = global::GalriLio.Properties.Resources.恢复剪力墙1;
            this.Button_RecoverVert.Location = new System.Drawing.Point(41, 20);
            this.Button_RecoverVert.Name = "Button_RecoverVert";
            this.Button_RecoverVert.Size = new System.Drawing.Size(32, 60);
            this.Button_RecoverVert.TabIndex = 6;
            this.Button_RecoverVert.Tag = "增强恢复剪力墙";
            this.Button_RecoverVert.Text = "增强恢复剪力墙";
            this.Button_RecoverVert.UseVisualStyleBackColor = true;
            this.Button_RecoverVert.Click += new System.EventHandler(this.Button_RecoverVert_Click);
            // 
            // AirControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox16);
            this.Controls.Add(this.groupBox13);
            this.Controls.Add(this.groupBox5);
            this.Name = "AirControl";
            this.Size = new System.Drawing.Size(455, 113);
            this.groupBox5.ResumeLayout(false);
            this.groupBox13.ResumeLayout(false);
            this.groupBox16.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox13;
        private System.Windows.Forms.Button Button_VertList;
        private System.Windows.Forms.Button Button_RibVertList;
        private System.Windows.Forms.Button ClearCalc1;
        private System.Windows.Forms.Button Button_RibVert;
        private System.Windows.Forms.GroupBox groupBox16;
        private System.Windows.Forms.Button Button_RecoverVert;
        private System.Windows.Forms.Button Button_x3;
        private System.Windows.Forms.Button Button_v;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Button RibClear;
        private System.Windows.Forms.Button FillBlank;
        private System.Windows.Forms.Button RebarSet;
        private System.Windows.Forms.Button Button_use;

    }
}
