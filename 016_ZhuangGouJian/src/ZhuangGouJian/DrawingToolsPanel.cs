/*
 * A ribbon panel whose buttons open windows or start drawing commands. Each drawing button fetches
 * the active drawing from DrawCommands2, does nothing if there is none, and passes a static editor
 * callback to draw.Command. The pull-hook button first reads types from a dialog into the static
 * pullTypes field, which DrawPullHooks reads later, so the dialog must close with OK before the
 * command starts. The constructor hands the assist combo box to DrawCommands2.FilterComboBox.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Snow;
using DrawCommands;

namespace ZhuangGouJian
{
    [Grand.RibbonPanel("构件", "其它", -1)]
    public class DrawingToolsPanel : UserControl
    {
        /// <summary>
        /// Static so that the static DrawPullHooks can read it; every hook drawn in one command
        /// uses the values from the most recent dialog.
        /// </summary>
        static List<string> pullTypes;
        IContainer components;

        public DrawingToolsPanel()
        {
            components = null;
            InitializeComponent();
            // Must follow InitializeComponent, because the combo box is created there; earlier,
            // null would be assigned.
            DrawCommands2.FilterComboBox = comboBoxAssistCase;
        }

        private void btnModel_Click(object a, System.EventArgs b)
        {
            
            // Reuses an open, undisposed AirNode window instead of creating a second one.
            foreach(Form fo in Application.OpenForms)
            {
                if(fo is AirNode && !fo.IsDisposed)
                {
                    fo.Show();
                    return;
                }
            }
            AirNode from = new AirNode();
            from.Show();
        }

        private void btnHand_Click(object a, System.EventArgs b)
        {
            SnowDraw draw = DrawCommands2.GetActiveDrawing();
            if (draw == null)
                return;
            draw.Command(PickProLines, true);
        }

        /// <summary>
        /// Only ProLineEntity objects can be picked; a cancelled or empty pick ends here, otherwise
        /// the selection goes to ShowProjector through dj.Invoke.
        /// </summary>
        private static void PickProLines(Editor dj)
        {
            var pr = dj.PickEntityS("Select entities", dB =>
                dB is ProLineEntity);
            if (pr.Value == null)
                return;
            dj.Invoke<Entity[], object>(ShowProjector, pr.Value, null);
        }

        private static void ShowProjector(Entity[] ud, object a)
        {
            // The projector is kept in the shared settings and rebuilt only when it is missing or
            // has been disposed, for example after its window was closed.
            if (DrawingDefaults.DrawingSettings.Projector == null
                || DrawingDefaults.DrawingSettings.Projector.IsDisposed)
                DrawingDefaults.DrawingSettings.Projector = new Projector3d();
            SnowAttribute.Command("Projection", DrawingDefaults.DrawingSettings.Projector);
            DrawingDefaults.DrawingSettings.Projector.LoadEntities(ud);
        }

        private void btnEnter_Click(object a, System.EventArgs b)
        {
            SnowDraw draw = DrawCommands2.GetActiveDrawing();
            if (draw == null)
                return;
            draw.Command(DrawCommands2.MoveTextByFilter, true);
        }

        private void btnPull_Click(object a, System.EventArgs b)
        {
            SnowDraw draw = DrawCommands2.GetActiveDrawing();
            if (draw == null)
                return;
            shouPull cordan = new shouPull();
            // Places the dialog at the mouse pointer.
            cordan.Location = Cursor.Position;
            if (cordan.ShowDialog() != DialogResult.OK)
                return;
            pullTypes = cordan.GetValues();
            draw.Command(DrawPullHooks, true);
        }

        private static void DrawPullHooks(Editor dj)
        {
            // Repeats until either point prompt is not OK, so one command can place several hooks.
            while (true)
            {
                var ps = new List<Grand.Point2d>();
                var pr = dj.GetPoint("First point");
                if (pr.Status != PromptStatus.OK)
                    return;
                ps.Add(pr.Value.To2d());
                // The jig gets the list holding the first point, to preview the second.
                pr = dj.GetPoint("Second point", new ToolJig(ps));
                if (pr.Status != PromptStatus.OK)
                    return;
                ps.Add(pr.Value.To2d());
                // For example, a bound 300 wide and 200 high gives the vectors (300,0) and
                // (0,200), with bd.Start as the anchor.
                var bd = new Grand.Bound2d(ps);
                var en = new PullHook(bd.Start, pullTypes,
                    Grand.Vector2d.XAxis * bd.Width,
                    Grand.Vector2d.YAxis * bd.Height);
                if (en == null)
                    continue;
                // Each hook is added inside its own StartRecord/EndRecord pair.
                dj.StartRecord();
                dj.AddEntity(en, true);
                dj.EndRecord();
            }
        }

        private void btnFree_Click(object a, System.EventArgs b)
        {
            SnowDraw draw = DrawCommands2.GetActiveDrawing();
            if (draw == null)
                return;
            draw.Command(DrawCommands2.DrawAutoPolyline, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The combo box is filled with the preset strings 50 to 350, in steps of 50.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnHand = new System.Windows.Forms.Button();
            this.btnModel = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnPull = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.comboBoxAssistCase = new System.Windows.Forms.ComboBox();
            this.btnEnter = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnFree = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnHand);
            this.groupBox1.Controls.Add(this.btnModel);
            this.groupBox1.Location = new System.Drawing.Point(102, 3);
            this.groupBox1.Name = "QBHlrf9srE";
            this.groupBox1.Size = new System.Drawing.Size(113, 117);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // btnHand
            // 
            this.btnHand.Image = global::ZhuangGouJian.Properties.Resources.ToolBitmap06();
            this.btnHand.Location = new System.Drawing.Point(17, 53);
            this.btnHand.Name = "zblDCcdRn3";
            this.btnHand.Size = new System.Drawing.Size(86, 27);
            this.btnHand.TabIndex = 8;
            this.btnHand.Text = "窗口";
            this.btnHand.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnHand.UseVisualStyleBackColor = true;
            this.btnHand.Click += new System.EventHandler(this.btnHand_Click);
            // 
            // btnModel
            // 
            this.btnModel.Image = global::ZhuangGouJian.Properties.Resources.ToolBitmap04();
            this.btnModel.Location = new System.Drawing.Point(17, 20);
            this.btnModel.Name = "Yv3lHJsVAn";
            this.btnModel.Size = new System.Drawing.Size(86, 27);
            this.btnModel.TabIndex = 7;
            this.btnModel.Text = "模型";
            this.btnModel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnModel.UseVisualStyleBackColor = true;
            this.btnModel.Click += new System.EventHandler(this.btnModel_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnPull);
            this.groupBox2.Location = new System.Drawing.Point(221, 3);
            this.groupBox2.Name = "Pvylu8jXlu";
            this.groupBox2.Size = new System.Drawing.Size(95, 117);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            // 
            // btnPull
            // 
            this.btnPull.Image = global::ZhuangGouJian.Properties.Resources.马凳;
            this.btnPull.Location = new System.Drawing.Point(16, 22);
            this.btnPull.Name = "VO7lkoXjIK";
            this.btnPull.Size = new System.Drawing.Size(64, 58);
            this.btnPull.TabIndex = 5;
            this.btnPull.Text = "马凳";
            this.btnPull.UseVisualStyleBackColor = true;
            this.btnPull.Click += new System.EventHandler(this.btnPull_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.comboBoxAssistCase);
            this.groupBox3.Controls.Add(this.btnEnter);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Location = new System.Drawing.Point(322, 3);
            this.groupBox3.Name = "GsjlOZng2G";
            this.groupBox3.Size = new System.Drawing.Size(147, 108);
            this.groupBox3.TabIndex = 10;
            this.groupBox3.TabStop = false;
            // 
            // comboBoxAssistCase
            // 
            this.comboBoxAssistCase.FormattingEnabled = true;
            this.comboBoxAssistCase.Items.AddRange(new object[] {
            "50",
            "100",
            "150",
            "200",
            "250",
            "300",
            "350"});
            this.comboBoxAssistCase.Location = new System.Drawing.Point(67, 16);
            this.comboBoxAssistCase.Name = "vk2lamp0rS";
            this.comboBoxAssistCase.Size = new System.Drawing.Size(66, 20);
            this.comboBoxAssistCase.TabIndex = 5;
            // 
            // btnEnter
            // 
            this.btnEnter.Image = global::ZhuangGouJian.Properties.Resources.ToolBitmap14();
            this.btnEnter.Location = new System.Drawing.Point(10, 44);
            this.btnEnter.Name = "XDwl9smEhT";
            this.btnEnter.Size = new System.Drawing.Size(86, 27);
            this.btnEnter.TabIndex = 4;
            this.btnEnter.Text = "输入";
            this.btnEnter.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnEnter.UseVisualStyleBackColor = true;
            this.btnEnter.Click += new System.EventHandler(this.btnEnter_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 22);
            this.label1.Name = "NmolDeew4u";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "辅助支撑:";
            // 
            // btnFree
            // 
            this.btnFree.Image = global::ZhuangGouJian.Properties.Resources.自由画;
            this.btnFree.Location = new System.Drawing.Point(3, 19);
            this.btnFree.Name = "aX5lWxutJ8";
            this.btnFree.Size = new System.Drawing.Size(86, 27);
            this.btnFree.TabIndex = 11;
            this.btnFree.Text = "自动";
            this.btnFree.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnFree.UseVisualStyleBackColor = true;
            this.btnFree.Click += new System.EventHandler(this.btnFree_Click);
            // 
            // Templete
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnFree);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "P2Bl4YdEN6";
            this.Size = new System.Drawing.Size(613, 178);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnHand;
        private System.Windows.Forms.Button btnModel;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnPull;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ComboBox comboBoxAssistCase;
        private System.Windows.Forms.Button btnEnter;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnFree;
    }
}
