/*
 * A tool window that lists beams and lets each one be opened in the beam editor. A BeamCollection
 * can reach it three ways: picked in the drawing viewer, opened from a .dliang file, or pushed
 * from another process as a window message whose bytes sit in a named memory-mapped file. Every
 * path ends in LoadCollection, which rebuilds the list and the title. snowDraw is set only when
 * beams were picked in the viewer, and only then does clicking an item pan and zoom that viewer.
 * Double-clicking an item opens its details and registers OnModelUpdated, which writes edits back
 * into the model and saves the collection.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Diagnostics;
using System.IO.MemoryMappedFiles;

using Grand;
using Snow;
using BeamEditor;


 
namespace UtilityBeam
{
    public class EGarvoriaList : Form
    {

        #region ????

        protected override void Dispose(bool disposing)
        {
            // Standard designer disposal: the components container is released only on explicit
            // disposal, never during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region ???????????

        public EGarvoriaList()
        {
            InitializeComponent();
            // Both start empty, so every toolbar handler returns early and list clicks do nothing
            // until a collection is loaded.
            beamCollection = null;
            snowDraw = null;
        }
        #endregion

        #region ??????ؼ?
        /// <summary>
        /// Set only by SelectBeams in non-CAD mode; cleared again whenever a collection arrives by
        /// message or by file, or the form closes.
        /// </summary>
        private Snow.SnowDraw snowDraw;
        /// <summary>
        /// The model last opened by double-click; OnModelUpdated writes into it, so it must be set
        /// before that callback can run.
        /// </summary>
        private EModel selectedModel;
        void listBox1_DoubleClick(object a, EventArgs b)
        {
            if (listBox1.SelectedItem == null) return;
            selectedModel = ((GarvoriaListBoxItem)listBox1.SelectedItem).Model;

            // When a draw window is already open and the arranger is not ready, its view handler
            // runs before the next beam is opened.
            if (VerClass.BeamDrawFormWindow != null && !VerClass.BeamDrawFormWindow.IsDisposed && !BeamRebarLayout.BeamRebarArranger.IsReady)
            {
                VerClass.BeamDrawFormWindow.OnViewClick(null, null);
            }
            VerClass.OpenBeamForm(selectedModel.Details, 0, null);
            // Edits in the beam form come back through OnModelUpdated, which targets whichever
            // model was double-clicked last.
            VerClass.BeamDrawFormWindow.stateHolder = new GarvoriaFrom.BeamStateHolder(OnModelUpdated);
            Control q = VerClass.BeamDrawFormWindow as Control;
            // SetForegroundWindow needs a top-level window, so this climbs to the root of the
            // parent chain.
            while (q.Parent != null)
                q = q.Parent;
            API.SetForegroundWindow(q.Handle.ToInt32());


            if (!selectedModel.IsActive)
                BeamControl.RunTableCommand();



            // Drops TopMost on the active form so it does not cover the editor; FormClosed
            // restores it.
            if (VerClass.ActiveForm != null && VerClass.ActiveForm.IsDisposed == false)
                VerClass.ActiveForm.TopMost = false;
        }
        void OnModelUpdated(App.Logging.Buffers.LogBuffer grid)
        {
            // beamCollection cannot be null here, because list items, and therefore this callback,
            // exist only after LoadCollection has run.
            selectedModel.LoadFrom(grid);
            listBox1.Refresh();
            // The title is rewritten only when SaveWithDialog returns false. Replace removes every
            // occurrence of the extension text, so "a.dliang" becomes "a".
            if (!beamCollection.SaveWithDialog())
            {
                FileInfo info = new FileInfo(beamCollection.FilePath);
                this.Text = "???? " + info.Name.Replace(info.Extension, "");
            }
        }

        void AddListItem(EModel k) { listBox1.Items.Add(new GarvoriaListBoxItem(k)); }

 
        void EGarvoriaList_Load(object a, EventArgs b)
        {
            if (!Directory.Exists(BeamCollection.StartupDirectory))
                Directory.CreateDirectory(BeamCollection.StartupDirectory);
        }

      
        protected override void WndProc(ref Message m)
        {
            // Custom message number; WParam carries the byte count of the data waiting in the
            // shared file.
            const int WM_SHAREDATA = 0x424;

            switch (m.Msg)
            {

                case WM_SHAREDATA:

                    long requestedLength = m.WParam.ToInt64();
                    // Rejects lengths that cannot fit an int array size before casting.
                    if (requestedLength < 0 || requestedLength > int.MaxValue)
                        break;
                    int ShuJuChangDu = (int)requestedLength;

                    byte[] ShuJu;

                    using (MemoryMappedFile mmf = MemoryMappedFile.OpenExisting("Global\\" + "SYMEZO_STEEL_MACRO_SHARE_FILE"))
                    {
                        using (MemoryMappedViewAccessor mmfVa = mmf.CreateViewAccessor(0, 0))
                        {
                            // Breaking out of the switch here skips the load but still reaches
                            // base.WndProc, as every message does.
                            if (ShuJuChangDu > mmfVa.Capacity)
                                break;

                            ShuJu = new byte[ShuJuChangDu];
                            // Reads from offset 0; the sender is expected to write the data at the
                            // start of the mapping.
                            mmfVa.ReadArray(0, ShuJu, 0, ShuJuChangDu);
                        }
                    }

                    BeamCollection da = new BeamCollection(ShuJu);
                    LoadCollection(da);

                    // Beams that arrive by message have no viewer, so list clicks must not try to
                    // pan one.
                    snowDraw = null;
                    break;
            }

            // Let the base form process the message.
            base.WndProc(ref m);
        }


        #endregion
      

        #region ???????
        private System.ComponentModel.IContainer components = null;
        #endregion


        #region ?????????
        /// <summary>
        /// Builds a toolbar with six buttons and a separator over an owner-drawn list, and wires
        /// the list's click events, each button, Load and FormClosed. The form starts TopMost.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.listBox1 = new ListControls.OwnerDrawListBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.openFile = new System.Windows.Forms.ToolStripButton();
            this.saveFile = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.getBeam = new System.Windows.Forms.ToolStripButton();
            this.delete = new System.Windows.Forms.ToolStripButton();
            this.toDwg = new System.Windows.Forms.ToolStripButton();
            this.toList = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Font = new Font("??????", 9F);
            this.label1.ForeColor = System.Drawing.Color.Gray;
            this.label1.Location = new System.Drawing.Point(8, 433);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(251, 12);
            this.label1.TabIndex = 11;
            this.label1.Text = "Ctrl + ???? ????? ????ľ??Ϣ?? ?Ұ????ؼ?";
            // 
            // listBox1
            // 
            this.listBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                        | System.Windows.Forms.AnchorStyles.Left
                        | System.Windows.Forms.AnchorStyles.Right;
            this.listBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 22;
            this.listBox1.Location = new System.Drawing.Point(1, 27);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(265, 400);
            this.listBox1.TabIndex = 12;
            this.listBox1.MouseClick += new System.Windows.Forms.MouseEventHandler(listBox1_MouseClick);
            this.listBox1.DoubleClick += new System.EventHandler(listBox1_DoubleClick);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openFile,
            this.saveFile,
            this.toolStripSeparator2,
            this.getBeam,
            this.delete,
            this.toDwg,
            this.toList});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(267, 25);
            this.toolStrip1.TabIndex = 13;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // openFile
            // 
            this.openFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.openFile.Image = ((System.Drawing.Image)(UtilityBeam.Properties.Resources.OpenFileImage));
            this.openFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.openFile.Name = "openFile";
            this.openFile.Size = new System.Drawing.Size(23, 22);
            this.openFile.Text = "?????ļ?";
            this.openFile.Click += new System.EventHandler(openFile_Click);
            // 
            // saveFile
            // 
            this.saveFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveFile.Image = ((System.Drawing.Image)(UtilityBeam.Properties.Resources.SaveFileImage));
            this.saveFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveFile.Name = "saveFile";
            this.saveFile.Size = new System.Drawing.Size(23, 22);
            this.saveFile.Text = "?????????ļ?";
            this.saveFile.Click += new System.EventHandler(saveFile_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // getBeam
            // 
            this.getBeam.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.getBeam.Image = ((System.Drawing.Image)(UtilityBeam.Properties.Resources.GetBeamImage));
            this.getBeam.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.getBeam.Name = "getBeam";
            this.getBeam.Size = new System.Drawing.Size(23, 22);
            this.getBeam.Text = "??ͼ??ѡ??";
            this.getBeam.Click += new System.EventHandler(getBeam_Click);
            // 
            // delete
            // 
            this.delete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.delete.Image = ((System.Drawing.Image)(UtilityBeam.Properties.Resources.DeleteImage));
            this.delete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.delete.Name = "delete";
            this.delete.Size = new System.Drawing.Size(23, 22);
            this.delete.Text = "????ѡ?м?¼";
            this.delete.Click += new System.EventHandler(delete_Click);
            // 
            // toDwg
            // 
            this.toDwg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toDwg.Image = ((System.Drawing.Image)(UtilityBeam.Properties.Resources.ToDwgImage));
            this.toDwg.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toDwg.Name = "toDwg";
            this.toDwg.Size = new System.Drawing.Size(23, 22);
            this.toDwg.Text = "???м?¼??????????";
            this.toDwg.Click += new System.EventHandler(toDwg_Click);
            // 
            // toList
            // 
            this.toList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toList.Image = ((System.Drawing.Image)(UtilityBeam.Properties.Resources.ToListImage));
            this.toList.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toList.Name = "toList";
            this.toList.Size = new System.Drawing.Size(23, 22);
            this.toList.Text = "???м?¼??????";
            this.toList.Click += new System.EventHandler(toList_Click);
            // 
            // ListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(267, 452);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(283, 900);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(283, 300);
            this.Name = "ListForm";
            this.ShowIcon = false;
            this.Text = "?????嵥";
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(EGarvoriaList_FormClosed);
            this.Load += new System.EventHandler(EGarvoriaList_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        void SelectBeams()
        {
            // Two selection routes. Without CAD mode, selection runs as a viewer command. In CAD
            // mode a command line is sent instead, and the beams come back separately.
            if (BeamShiBieControl.IsCadMode() == false)
            {
                snowDraw = BeamControl.GetDrawOrWarn();
                if (snowDraw == null) return;
                snowDraw.Command(new SnowDraw.CommandVoid(SelectEntities), true);
            }
            else
            {
                Grand.CAD.AcadApption apption = Grand.CAD.AcadApption.Connect();
                if (apption == null)
                {
                    MessageBox.Show("????ʧ?ܣ?????", "????????", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                // The CAD window is maximized if it is minimized, and always when ZxhEnabled is
                // false; it is minimized again after the command is sent.
                if (apption.WindowState == Grand.CAD.AcWindowState.acMin || BeamSettings.GeometryHelpers.Setup.ZxhEnabled == false)
                    apption.WindowState = Grand.CAD.AcWindowState.acMax;

                apption.ForegroundWindow();
                if (apption.ActiveDocument == null)
                {
                    MessageBox.Show("??ǰ????????", "????????", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                try
                {
                    // The command carries this form's window handle and the level index; WndProc
                    // is where this form accepts beam data delivered by message.
                    apption.ActiveDocument.SendCommand("ShowSyneTroGiRebar " + this.Handle.ToInt32().ToString() + " " + BeamSettings.GeometryHelpers.Setup.LevelIndex.ToString() + " \n");

                }
                catch { }

                if (BeamSettings.GeometryHelpers.Setup.ZxhEnabled == false)
                    apption.WindowState = Grand.CAD.AcWindowState.acMin;
                API.SetForegroundWindow(this.Handle.ToInt32());
            }
        }
        void SelectEntities(Editor e)
        {
            // The filter admits only RooGarvoria entities; a cancelled or empty selection leaves
            // the current list untouched.
            PromptEntitySResult r = e.SelectEntityS("??ѡ????? ", k => k is RooGarvoria);
            if (r.Status != PromptStatus.OK || r.Value == null || r.Value.Length == 0)
                return;


            BeamCollection da = new BeamCollection(r.Value.Select(k => (RooGarvoria)(object)k).ToList());
            LoadCollection(da);
        }
        void LoadCollection(BeamCollection a)
        {

            // Replaces the previous collection completely; list items are rebuilt one per beam, in
            // the collection's order.
            beamCollection = a;
            listBox1.Items.Clear();
            beamCollection.Beams.ForEach(AddListItem);
            if (a.FilePath == null)
                this.Text = "?γ̽??? - ??δ?????";
            else
            {
                FileInfo info = new FileInfo(a.FilePath);
                this.Text = "?γ̽??? - " + info.Name.Replace(info.Extension, "");
            }
           
        }
       

        void getBeam_Click(object sender, EventArgs e)
        {
            SelectBeams();
        }
        void delete_Click(object sender, EventArgs e)
        {
            if (beamCollection == null) return;
            // Recalculates every beam, then repaints so the owner-drawn items show the new state;
            // nothing is removed from the collection.
            beamCollection.CalculateAll();

            listBox1.Refresh();


            if (beamCollection.FilePath != null)
            {
                FileInfo info = new FileInfo(beamCollection.FilePath);
                this.Text = "?γ̽??? - ??ѡ????ӵ׵?? " + info.Name.Replace(info.Extension, "");
            }
        }
        void toDwg_Click(object sender, EventArgs e)
        {
            if (beamCollection == null) return;
            // Builds beam books from all beams' details, then resets each model with
            // LoadFrom(null) and repaints.
            BeamRebarDrawing.BeamDrawing2.BuildBeamBooks(beamCollection.Beams.Select(s => s.Details).ToList(), null);

            foreach (EModel s in beamCollection.Beams)
                s.LoadFrom(null);
            listBox1.Refresh();
        }
       
        void toList_Click(object sender, EventArgs e)
        {
            if (beamCollection == null) return;
            // Opens a modal export form over the details of all beams.
            DwgExportForm a = new DwgExportForm(beamCollection.Beams.Select(s => s.Details).ToList(), "??????");
            a.ShowDialog();
            return;

        }
        void openFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog a = new OpenFileDialog();
            a.Filter = "???????γ̽????ļ?|*.dliang";
            a.DefaultExt = "dliang";
            a.InitialDirectory = BeamCollection.StartupDirectory;

            a.RestoreDirectory = true;
            a.Title = "?\". ?ļ????ļ?";
            if (a.ShowDialog() != DialogResult.OK)
                return;


            BeamCollection s = new BeamCollection();
            // Loading replaces the current collection; snowDraw is cleared because file data has
            // no viewer selection to pan.
            s.LoadFile(a.FileName.ToString());
            LoadCollection(s);
            snowDraw = null;
        }
        void saveFile_Click(object sender, EventArgs e)
        {
            if (beamCollection == null) return;
            beamCollection.SaveWithDialog();
        }


        private void EGarvoriaList_FormClosed(object a, FormClosedEventArgs b)
        {
            // Undoes the TopMost change made by the double-click handler.
            if (VerClass.ActiveForm != null && VerClass.ActiveForm.IsDisposed == false)
                VerClass.ActiveForm.TopMost = true;
            snowDraw = null;
        }

        void listBox1_MouseClick(object a, MouseEventArgs b)
        {
            if (b.Button != System.Windows.Forms.MouseButtons.Left) return;
            // Works only after a viewer selection, because snowDraw is null otherwise.
            if (snowDraw == null) return;
            if (listBox1.SelectedItem == null) return;
            EModel clickedModel = ((GarvoriaListBoxItem)listBox1.SelectedItem).Model;

            Bound2d bounds = BeamSettings.GeometryHelpers.ToBound2d(clickedModel.Details.BoundingBox());



            Matrax3d matrix = snowDraw.GetShowMatrax();
            Point2d offset = new Point2d(matrix.V12, matrix.V13);
            Point2d center = bounds.MPoint;
            // Points from the current offset (V12, V13) to the negated box center. Example: offset
            // (0,0) and center (50,0) give direction (-50,0), d = 5 and unit vector (-1,0), so ten
            // steps end at offset (-50,0).
            Vector2d direction = new Point2d(-center.X, -center.Y) - offset;
            double d = direction.Length() / 10;
            direction = direction.Normal();


            // The target scale fits the whole bounding box in the viewer client area; ten equal
            // steps move V15 from its current value to that target, e.g. from 1 to 3 in steps of
            // 0.2.
            double scale = Math.Max(bounds.Height / snowDraw.ClientSize.Height, bounds.Width / snowDraw.ClientSize.Width);
            double scaleStep = (scale - matrix.V15) / 10;
            for (int i = 0; i < 10; i++)
            {
                offset += direction * d;
                matrix.V12 = offset.X;
                matrix.V13 = offset.Y;
                matrix.V15 += scaleStep;
                snowDraw.SetShowMatrax(matrix);
                // Each of the ten frames is applied immediately, and the 1 ms sleep runs on the UI
                // thread.
                System.Threading.Thread.Sleep(1);
            }
        }


        #region ????
        private ListControls.OwnerDrawListBox listBox1;
        private Label label1;
        private ToolStrip toolStrip1;
        private ToolStripButton openFile;
        private ToolStripButton saveFile;
        private ToolStripButton getBeam;
        private ToolStripButton delete;
        private ToolStripButton toDwg;
        private ToolStripButton toList;
        private ToolStripSeparator toolStripSeparator2;
        #endregion
        /// <summary>
        /// The collection now shown. It is null until the first load, and every toolbar handler
        /// except selection and open checks for that.
        /// </summary>
        private BeamEditor.BeamCollection beamCollection;
    }
}
