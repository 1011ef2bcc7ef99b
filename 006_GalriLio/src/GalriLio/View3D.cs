/*
 * Shows a DefenceEntity in a docked SnowDraw3D viewer, with a bottom tool strip that switches
 * drawing layers and view angles. ShowEntity is the entry point. It clears what the previous call
 * left, restores the default layer flags, lays the entity out and adds either one drawable or one
 * placed copy per marker. The twelve-slot IsShows array is passed to every drawable and is the
 * state the toolbar handlers change; after each change they call Created(null) and Draw() to
 * redraw. Slots 0–8 toggle independently, while slots 9–11 form a group in which at most one is
 * on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Snow;
using Grand;

namespace GalriLio
{
    public class View3D : Form
    {
        /// <summary>
        /// Entity from the last ShowEntity call, kept so its segments can be cleared on close or
        /// when another entity is shown. Nothing sets it back to null, so a later close clears the
        /// same entity again.
        /// </summary>
        DefenceEntity _DefNode = null;
        public View3D()
        {
            InitializeComponent();

            // Runs after InitializeComponent, which sets IsSpeedUp to false; if this line moved
            // above that call, the designer value would win.
            this.snowFrame1.IsSpeedUp = true;
        }

        /// <summary>
        /// Layer flags indexed by the toolbar buttons. Slots 0–8 belong to ZDown through Q13Down
        /// and start on. Slots 9–11 belong to bledefence1, bledefence2 and keepout and start off.
        /// The same array instance is given to each DefenceDrawable built in ShowEntity.
        /// </summary>
        bool[] IsShows = { true, true, true, true, true, true, true, true, true, false, false, false };
        /// <summary>
        /// Restores the flags to the field's initial values and sets the button images to match:
        /// check images for the independent layers and good images for the 9–11 group. It does not
        /// redraw; callers do that.
        /// </summary>
        private void Reset()
        {
            this.IsShows[0] = true;
            this.IsShows[1] = true;
            this.IsShows[2] = true;
            this.IsShows[3] = true;
            this.IsShows[4] = true;
            this.IsShows[5] = true;
            this.IsShows[6] = true;
            this.IsShows[7] = true;
            this.IsShows[8] = true;
            this.IsShows[9] = false;
            this.IsShows[10] = false;
            this.IsShows[11] = false;
            this.ZDown.Image = GalriLio.Properties.Resources.check;
            this.MDown.Image = GalriLio.Properties.Resources.check;
            this.FDown.Image = GalriLio.Properties.Resources.check;
            this.PDown.Image = GalriLio.Properties.Resources.check;
            this.DDown.Image = GalriLio.Properties.Resources.check;
            this.HDown.Image = GalriLio.Properties.Resources.check;
            this.A01Down.Image = GalriLio.Properties.Resources.check;
            this.N98Down.Image = GalriLio.Properties.Resources.check;
            this.Q13Down.Image = GalriLio.Properties.Resources.check;
            this.keepout.Image = GalriLio.Properties.Resources.check;

            this.bledefence1.Image = GalriLio.Properties.Resources.good;
            this.bledefence2.Image = GalriLio.Properties.Resources.good;
            this.keepout.Image = GalriLio.Properties.Resources.good;
            this.reset.Image = GalriLio.Properties.Resources.back;
        }
        /// <summary>
        /// Replaces whatever the viewer holds with the given entity. Segments of the previous
        /// entity are cleared and the flags reset first, so layers hidden for the last entity start
        /// visible again.
        /// </summary>
        internal void ShowEntity(DefenceEntity def)
        {
            this.View3D_FormClosed(null, null);
            this.Reset();

            this.snowFrame1.WorldManip = true;
            this._DefNode = def;
            // The predicate matches every non-null entity, which empties the viewer before the new
            // drawables are added.
            this.snowFrame1.RemoveAll(F => F != null);
            // A markerless entity is drawn once where it is; otherwise one copy is drawn per
            // marker.
            if (def.IsMarkerless())
            {
                def.LayoutForOutput(OutType.全部);
                def.RefreshSideSegments();
                this.snowFrame1.AddEntity(new DefenceDrawing.DefenceDrawable(def, this.IsShows));
                this.snowFrame1.ShowAll();
                // Index 9 is the view index the angle drop-down uses for "Y→X"; the drop-down's
                // text and image are not changed here.
                this.snowFrame1.View(9);
            }
            else
            {
                System.Collections.Generic.List<Snow.Entity> es = new List<Entity>();
                foreach (Point3d dot3d in def.Markers)
                {
                    // Each marker gets a separate copy with its markers reset, and its drawable is
                    // moved to the marker point through Placement. With three markers, three
                    // drawables go to the viewer in one AddEntityS call.
                    DefenceEntity defp = (DefenceEntity)def.Copy();
                    defp.ResetMarkers();
                    defp.LayoutForOutput(OutType.全部);
                    defp.RefreshSideSegments();
                    DefenceDrawing.DefenceDrawable fc = new DefenceDrawing.DefenceDrawable(defp, this.IsShows);
                    fc.Placement = dot3d;
                    es.Add(fc);
                }
                this.snowFrame1.AddEntityS(es);

                this.snowFrame1.AutoAdapt();
                this.snowFrame1.ShowAll();
            }
            this.snowFrame1.AutoAdapt();
        }

        /// <summary>
        /// ShowEntity also calls this directly with null arguments. The null check covers the case
        /// where no entity has been shown yet.
        /// </summary>
        private void View3D_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this._DefNode == null) return;
            this._DefNode.ClearSegments();
        }

        /// <summary>
        /// Flips one independent layer flag and swaps the button image between check and notcheck.
        /// It then rebuilds the scene with Created(null) and redraws.
        /// </summary>
        private void Main_ShowX(ToolStripButton btn, int index)
        {
            this.IsShows[index] = !this.IsShows[index];
            btn.Image = this.IsShows[index] ? GalriLio.Properties.Resources.check : GalriLio.Properties.Resources.notcheck;

            this.snowFrame1.Created(null);
            this.snowFrame1.Draw();
        }
        /// <summary>
        /// Treats slots 9–11 as a group: it remembers the clicked slot, turns the whole group off,
        /// restores the slot and then flips it. Example: with slot 9 on, clicking index 10 gives
        /// bool1 false, clears all three and flips 10 to true, so only 10 is on. Clicking 10 again
        /// restores true, flips it to false, and none are on.
        /// </summary>
        private void Main_ShowOne(int index)
        {
            bool bool1 = this.IsShows[index];

            this.IsShows[9] = false;
            this.IsShows[10] = false;
            this.IsShows[11] = false;

            this.IsShows[index] = bool1;

            this.IsShows[index] = !this.IsShows[index];
            // The active slot shows good01 and the other two show good.
            this.bledefence1.Image = this.IsShows[9] ? GalriLio.Properties.Resources.good01 : GalriLio.Properties.Resources.good;
            this.bledefence2.Image = this.IsShows[10] ? GalriLio.Properties.Resources.good01 : GalriLio.Properties.Resources.good;
            this.keepout.Image = this.IsShows[11] ? GalriLio.Properties.Resources.good01 : GalriLio.Properties.Resources.good;
            this.snowFrame1.Created(null);
            this.snowFrame1.Draw();
        }
        private void ZDown_Click(object sender, EventArgs e)
        {
            this.Main_ShowX(this.ZDown, 0);
        }

        private void MDown_Click(object sender, EventArgs e)
        {
            this.Main_ShowX(this.MDown, 1);
        }

        private void FDown_Click(object sender, EventArgs e)
        {
            this.Main_ShowX(this.FDown, 2);
        }

        private void PDown_Click(object sender, EventArgs e)
        {
            this.Main_ShowX(this.PDown, 3);
        }

        private void DDown_Click(object sender, EventArgs e)
        {
            this.Main_ShowX(this.DDown, 4);
        }

        private void HDown_Click(object sender, EventArgs e)
        {
            this.Main_ShowX(this.HDown, 5);
        }

        private void A01Down_Click(object sender, EventArgs e)
        {
            this.Main_ShowX(this.A01Down, 6);
        }

        private void N98Down_Click(object sender, EventArgs e)
        {
            this.Main_ShowX(this.N98Down, 7);
        }

        private void Q13Down_Click(object sender, EventArgs e)
        {
            this.Main_ShowX(this.Q13Down, 8);
        }

        private void bledefence1_Click(object sender, EventArgs e)
        {
            this.Main_ShowOne(9);
        }

        private void bledefence2_Click(object sender, EventArgs e)
        {
            this.Main_ShowOne(10);
        }

        private void keepout_Click(object sender, EventArgs e)
        {
            this.Main_ShowOne(11);
        }

        /// <summary>
        /// Maps the chosen menu text to an image and a view index for SnowDraw3D.View. Any text not
        /// matched by the switch, including "正射", keeps the defaults: index 5 and Image正射.
        /// </summary>
        private void m_HGray_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            int index = 5;
            Image image = GalriLio.Properties.Resources.Image正射;
            switch (e.ClickedItem.Text)
            {
                case "90°":
                    image = GalriLio.Properties.Resources.Image3D90;
                    index = 6;
                    break;
                case "45°":
                    image = GalriLio.Properties.Resources.Image3D45;
                    index = 7;
                    break;
                case "X→Y":
                    image = GalriLio.Properties.Resources.ImageXY;
                    index = 8;
                    break;
                case "Y→X":
                    image = GalriLio.Properties.Resources.ImageYX;
                    index = 9;
                    break;
                case "等轴侧":
                    image = GalriLio.Properties.Resources.ImageIz;
                    index = 10;
                    break;
            }
            // The drop-down button takes the picked item's image and text, so it shows the current
            // view.
            this.m_HGray.Image = image;
            this.m_HGray.Text = e.ClickedItem.Text;
            this.snowFrame1.View(index);
        }

        /// <summary>
        /// Hover swaps the reset image to back1 and shows a hand cursor; MouseLeave below undoes
        /// both.
        /// </summary>
        private void reset_MouseHover(object sender, EventArgs e)
        {
            this.reset.Image = GalriLio.Properties.Resources.back1;
            this.Cursor = Cursors.Hand;
        }

        private void reset_MouseLeave(object sender, EventArgs e)
        {
            this.reset.Image = GalriLio.Properties.Resources.back;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Restores the default layer flags and redraws. The view angle chosen in the drop-down
        /// stays as it is.
        /// </summary>
        private void reset_Click(object sender, EventArgs e)
        {
            this.Reset();
            this.snowFrame1.Created(null);
            this.snowFrame1.Draw();
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer component container, when one exists, before the base Form
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the bottom tool strip in flow layout: the view drop-down, the layer buttons in
        /// separated groups, and reset. The viewer fills the rest of the form. It also wires every
        /// Click handler, the reset hover handlers and FormClosed.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(View3D));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.m_HGray = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.snowFrame1 = new Snow.SnowDraw3D();
            this.ZDown = new System.Windows.Forms.ToolStripButton();
            this.MDown = new System.Windows.Forms.ToolStripButton();
            this.FDown = new System.Windows.Forms.ToolStripButton();
            this.PDown = new System.Windows.Forms.ToolStripButton();
            this.DDown = new System.Windows.Forms.ToolStripButton();
            this.HDown = new System.Windows.Forms.ToolStripButton();
            this.A01Down = new System.Windows.Forms.ToolStripButton();
            this.N98Down = new System.Windows.Forms.ToolStripButton();
            this.Q13Down = new System.Windows.Forms.ToolStripButton();
            this.bledefence1 = new System.Windows.Forms.ToolStripButton();
            this.bledefence2 = new System.Windows.Forms.ToolStripButton();
            this.keepout = new System.Windows.Forms.ToolStripButton();
            this.reset = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_HGray,
            this.ZDown,
            this.MDown,
            this.toolStripSeparator1,
            this.FDown,
            this.PDown,
            this.DDown,
            this.HDown,
            this.toolStripSeparator2,
            this.A01Down,
            this.N98Down,
            this.Q13Down,
            this.toolStripSeparator3,
            this.bledefence1,
            this.bledefence2,
            this.keepout,
            this.reset});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip1.Location = new System.Drawing.Point(0, 511);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(978, 47);
            this.toolStrip1.Stretch = true;
            this.toolStrip1.TabIndex = 4;
            this.toolStrip1.Text = "";
            // 
            // m_HGray
            // 
            this.m_HGray.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4,
            this.toolStripMenuItem5,
            this.toolStripMenuItem6});
            this.m_HGray.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_HGray.Name = "m_HGray";
            this.m_HGray.Size = new System.Drawing.Size(45, 21);
            this.m_HGray.Text = "正射";
            this.m_HGray.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_HGray_DropDownItemClicked);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(100, 22);
            this.toolStripMenuItem1.Text = "90°";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(100, 22);
            this.toolStripMenuItem2.Text = "45°";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(100, 22);
            this.toolStripMenuItem3.Text = "X→Y";
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(100, 22);
            this.toolStripMenuItem4.Text = "Y→X";
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(100, 22);
            this.toolStripMenuItem5.Text = "等轴侧";
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(100, 22);
            this.toolStripMenuItem6.Text = "正射";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 23);
            // 
            // snowFrame1
            // 
            this.snowFrame1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.snowFrame1.IsSpeedUp = false;
            this.snowFrame1.Location = new System.Drawing.Point(0, 0);
            this.snowFrame1.Name = "snowFrame1";
            this.snowFrame1.Size = new System.Drawing.Size(978, 558);
            this.snowFrame1.TabIndex = 3;
            // 
            // ZDown
            // 
            this.ZDown.Image = GalriLio.Properties.Resources.check;
            this.ZDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ZDown.Name = "ZDown";
            this.ZDown.Size = new System.Drawing.Size(52, 21);
            this.ZDown.Text = "";
            this.ZDown.ToolTipText = "";
            this.ZDown.Click += new System.EventHandler(this.ZDown_Click);
            // 
            // MDown
            // 
            this.MDown.Image = GalriLio.Properties.Resources.check;
            this.MDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.MDown.Name = "MDown";
            this.MDown.Size = new System.Drawing.Size(52, 21);
            this.MDown.Text = "";
            this.MDown.ToolTipText = "";
            this.MDown.Click += new System.EventHandler(this.MDown_Click);
            // 
            // FDown
            // 
            this.FDown.Image = ((System.Drawing.Image)(resources.GetObject("FDown.Image")));
            this.FDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.FDown.Name = "FDown";
            this.FDown.Size = new System.Drawing.Size(52, 21);
            this.FDown.Text = "";
            this.FDown.Click += new System.EventHandler(this.FDown_Click);
            // 
            // PDown
            // 
            this.PDown.Image = ((System.Drawing.Image)(resources.GetObject("PDown.Image")));
            this.PDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PDown.Name = "PDown";
            this.PDown.Size = new System.Drawing.Size(52, 21);
            this.PDown.Text = "";
            this.PDown.Click += new System.EventHandler(this.PDown_Click);
            // 
            // DDown
            // 
            this.DDown.Image = ((System.Drawing.Image)(resources.GetObject("DDown.Image")));
            this.DDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DDown.Name = "DDown";
            this.DDown.Size = new System.Drawing.Size(52, 21);
            this.DDown.Text = "";
            this.DDown.Click += new System.EventHandler(this.DDown_Click);
            // 
            // HDown
            // 
            this.HDown.Image = ((System.Drawing.Image)(resources.GetObject("HDown.Image")));
            this.HDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.HDown.Name = "HDown";
            this.HDown.Size = new System.Drawing.Size(52, 21);
            this.HDown.Text = "";
            this.HDown.Click += new System.EventHandler(this.HDown_Click);
            // 
            // A01Down
            // 
            this.A01Down.Image = ((System.Drawing.Image)(resources.GetObject("A01Down.Image")));
            this.A01Down.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.A01Down.Name = "A01Down";
            this.A01Down.Size = new System.Drawing.Size(52, 21);
            this.A01Down.Text = "";
            this.A01Down.ToolTipText = "";
            this.A01Down.Click += new System.EventHandler(this.A01Down_Click);
            // 
            // N98Down
            // 
            this.N98Down.Image = ((System.Drawing.Image)(resources.GetObject("N98Down.Image")));
            this.N98Down.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.N98Down.Name = "N98Down";
            this.N98Down.Size = new System.Drawing.Size(52, 21);
            this.N98Down.Text = "";
            this.N98Down.ToolTipText = "";
            this.N98Down.Click += new System.EventHandler(this.N98Down_Click);
            // 
            // Q13Down
            // 
            this.Q13Down.Image = ((System.Drawing.Image)(resources.GetObject("Q13Down.Image")));
            this.Q13Down.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Q13Down.Name = "Q13Down";
            this.Q13Down.Size = new System.Drawing.Size(64, 21);
            this.Q13Down.Text = "";
            this.Q13Down.ToolTipText = "";
            this.Q13Down.Click += new System.EventHandler(this.Q13Down_Click);
            // 
            // bledefence1
            // 
            this.bledefence1.Image = ((System.Drawing.Image)(resources.GetObject("bledefence1.Image")));
            this.bledefence1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bledefence1.Name = "bledefence1";
            this.bledefence1.Size = new System.Drawing.Size(52, 21);
            this.bledefence1.Text = "";
            this.bledefence1.ToolTipText = "";
            this.bledefence1.Click += new System.EventHandler(this.bledefence1_Click);
            // 
            // bledefence2
            // 
            this.bledefence2.Image = ((System.Drawing.Image)(resources.GetObject("bledefence2.Image")));
            this.bledefence2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bledefence2.Name = "bledefence2";
            this.bledefence2.Size = new System.Drawing.Size(52, 21);
            this.bledefence2.Text = "";
            this.bledefence2.ToolTipText = "";
            this.bledefence2.Click += new System.EventHandler(this.bledefence2_Click);
            // 
            // keepout
            // 
            this.keepout.Image = ((System.Drawing.Image)(resources.GetObject("keepout.Image")));
            this.keepout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.keepout.Name = "keepout";
            this.keepout.Size = new System.Drawing.Size(64, 21);
            this.keepout.Text = "";
            this.keepout.ToolTipText = "";
            this.keepout.Click += new System.EventHandler(this.keepout_Click);
            // 
            // reset
            // 
            this.reset.Image = GalriLio.Properties.Resources.back;
            this.reset.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.reset.Name = "reset";
            this.reset.Size = new System.Drawing.Size(52, 21);
            this.reset.Text = "";
            this.reset.ToolTipText = "";
            this.reset.Click += new System.EventHandler(this.reset_Click);
            this.reset.MouseLeave += new System.EventHandler(this.reset_MouseLeave);
            this.reset.MouseHover += new System.EventHandler(this.reset_MouseHover);
            // 
            // View3D
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(978, 558);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.snowFrame1);
            this.Name = "View3D";
            this.Text = "";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.View3D_FormClosed);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        /// <summary>
        /// The 3D viewer. Each toolbar change redraws it through Created(null) followed by Draw().
        /// </summary>
        private Snow.SnowDraw3D snowFrame1;
        private System.Windows.Forms.ToolStripButton FDown;
        private System.Windows.Forms.ToolStripButton PDown;
        private System.Windows.Forms.ToolStripButton DDown;
        private System.Windows.Forms.ToolStripButton HDown;
        private System.Windows.Forms.ToolStripButton A01Down;
        private System.Windows.Forms.ToolStripButton keepout;
        /// <summary>
        /// Drop-down that picks the view angle; its Text and Image follow the last picked item.
        /// </summary>
        private System.Windows.Forms.ToolStripDropDownButton m_HGray;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
        private System.Windows.Forms.ToolStripButton ZDown;
        private System.Windows.Forms.ToolStripButton MDown;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton N98Down;
        private System.Windows.Forms.ToolStripButton Q13Down;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton bledefence2;
        private System.Windows.Forms.ToolStripButton bledefence1;
        private System.Windows.Forms.ToolStripButton reset;
    }
}
