using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// Editor of one ComplexWallType: the plan of its bars (LeftEdit) beside the elevation of the
    /// bar group clicked there (RightEdit). Like StickEditForm, only one is open at a time; it is
    /// docked in Parent_Control, or floats when the editors' "StickEdit_float" setting is on.
    /// </summary>
    internal class WallEditForm : Form
    {
        static internal Control Parent_Control;
        static internal WallEditForm wallEditForm = null;

        private ComplexWallType mEnt;
        private LeftEdit mLeftForm;
        private RightEdit mRightForm;
        private SplitContainer splitContainer1;

        /// <summary>
        /// Any open editor is closed and disposed first, so a null wall just closes it.
        /// </summary>
        internal static void ShowForm(ComplexWallType wall)
        {
            if (wallEditForm != null && !wallEditForm.IsDisposed)
            {
                wallEditForm.Close();
                wallEditForm.Dispose();
            }
            if (wall == null) return;

            wallEditForm = new WallEditForm();
            wallEditForm.mEnt = wall;
            bool fFloat = Grand.ConfigKeeper.GetValue("StickEdit_float", false);
            wallEditForm.MinimizeBox = fFloat;
            wallEditForm.MaximizeBox = fFloat;
            // TopLevel must be false before Parent is set, as in StickEditForm.
            if (!fFloat)
            {
                wallEditForm.TopLevel = false;
                wallEditForm.Parent = Parent_Control;
                wallEditForm.WindowState = FormWindowState.Maximized;
            }
            else
            {
                wallEditForm.StartPosition = FormStartPosition.CenterScreen;
            }

            List<WallTypeBase> upWalls = wall.GetUpWalls();
            List<WallTypeBase> dnWalls = wall.GetDownWalls();
            // RightEdit first: LeftEdit builds the elevation copies of its bars in it.
            wallEditForm.mRightForm = new RightEdit(wall, upWalls, dnWalls);
            wallEditForm.mLeftForm = new LeftEdit(wall, upWalls, dnWalls, wallEditForm.mRightForm);
            wallEditForm.mRightForm.Form = wallEditForm;
            wallEditForm.mLeftForm.Form = wallEditForm;
            wallEditForm.mLeftForm.SetView(wallEditForm.mRightForm);
            wallEditForm.mRightForm.SetView(wallEditForm.mLeftForm);
            wallEditForm.Show();
        }

        public WallEditForm()
        {
            InitializeComponent();
        }

        private void WallEditForm_Load(object sender, EventArgs e)
        {
            splitContainer1.Panel1.Controls.Add(mLeftForm);
            splitContainer1.Panel2.Controls.Add(mRightForm);
            mLeftForm.ShowAll(0f);
            mRightForm.ShowAll(0f);
        }

        private void WallEditForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            mLeftForm.Dispose();
            mRightForm.Dispose();
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 163 || m.Msg == 164)
            {
                // A double or right click on the caption closes the editor, as in StickEditForm.
                ShowForm(null);
                return;
            }
            // A docked editor is not moved.
            if (m.Msg == 274 && m.WParam.ToInt32() == 61458 && !Grand.ConfigKeeper.GetValue<bool>("StickEdit_float", false))
                return;
            base.WndProc(ref m);
        }

        private void InitializeComponent()
        {
            splitContainer1 = new SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(splitContainer1)).BeginInit();
            splitContainer1.SuspendLayout();
            SuspendLayout();
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Size = new System.Drawing.Size(1218, 507);
            splitContainer1.SplitterDistance = 402;
            ClientSize = new System.Drawing.Size(1218, 507);
            Controls.Add(splitContainer1);
            Name = "WallEditForm";
            Text = "WallEditForm";
            FormClosing += WallEditForm_FormClosing;
            Load += WallEditForm_Load;
            ((System.ComponentModel.ISupportInitialize)(splitContainer1)).EndInit();
            splitContainer1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
