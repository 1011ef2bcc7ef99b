using System.ComponentModel;
using System.Windows.Forms;
using Grand;
using Snow;

namespace JiChu.基坑
{
    partial class UserControl1
    {
        #region Fields
        private IContainer components = null;


        private Label lblHd;

        private TextBox txtHd;

        private TextBox txtCcd;

        private Label lblCcd;

        private Button btnFrustum;

        private GroupBox grpShape;

        private Label lblCcj;

        private TextBox txtCcj;

        private GroupBox grpCombine;

        private Button btnClipPolygon;

        private Button btnClipRect;

        private Button btnCombine;

        private GroupBox grpRebar;

        private Button btnRebar;

        private GroupBox grpWjGj;

        private Label lblGj;

        private TextBox txtGj;

        private Label lblWj;

        private TextBox txtWj;

        private GroupBox grpPzBhd;

        private Label lblBhd;

        private TextBox txtBhd;

        private Label lblBc;

        private TextBox txtBc;

        private GroupBox grpBcNj;

        private Label lblNj;

        private TextBox txtNj;

        private Label lblPz;

        private TextBox txtPz;

        private TabControl tabMain;

        private TabPage tabShape;

        private TabPage tabRebar;

        private Button btnPolygon;

        private Button btnDirection;

        private Label lblXJin;

        private TextBox txtXJin;

        private TextBox txtYJin;

        private Label lblYJin;

        private TableLayoutPanel tblShape;

        private TableLayoutPanel tblCombine;

        private TextBox txtPzg;

        private Label lblPzg;

        private GroupBox grpPzg;

        private CheckBox chkProjection;

        private Button btnPickYJin;

        private Button btnPickXJin;
        #endregion

    }
}
