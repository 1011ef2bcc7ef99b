/*
 * Runs a floor-table editor backed by a CAD drawing view. Program.Main only shows PillarForm if it
 * gets arguments and, unless the first one contains "WeWish", a HiMet check passes. ReadDwg puts a
 * FloorGridView on the left and a SnowDraw drawing on the right, and copies the floors of
 * PillarForm.FloorGridView into its grid. Clicking a row header starts a pick in the drawing that
 * fills that floor's entities, or makes a new floor from row 0. Row 0 of the grid is a blank
 * placeholder row, so every edit removes it first and inserts it again afterwards. On closing, the
 * form copies its floors back into PillarForm.FloorGridView and saves the window size and
 * position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Etable;
using Grand;
using Snow;
using PillarProject.Properties;
namespace PillarProject
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main( string[] args )
        {
            // With no arguments the app shows a message and exits before any window is created.
            if( args == null || args.Length == 0 )
            {
                MessageBox.Show( "л≠π§ƒ‹÷ª‘⁄CAD÷–‘À––ID¬£%%uѳ" );
                return;
            }
            else
            {
                // The HiMet check is skipped when the first argument contains "WeWish"; if jcsfcs
                // returns false, Main returns without starting the UI.
                if( !args[0].Contains( "WeWish" ) )
                {
                    var id = new HiMet();
                    if( id.jcsfcs() == false ) { return; }
                }
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault( false );
            Application.Run( new PillarForm() );
        }
    }

    public class ReadDwg : Form
    {
        private SnowDraw mDrawing = new SnowDraw();
        internal FloorGridView gridView;
        /// <summary>
        /// Set in the constructor, so it refers to the most recently built ReadDwg.
        /// </summary>
        internal static ReadDwg ReadDwgForm;
        /// <summary>
        /// Row index of the last right-clicked row header, read by the insert and delete menu
        /// handlers; -1 until the first right-click.
        /// </summary>
        int _ClickRowIndex = -1;
        private DataGridView mDataView;
        /// <summary>
        /// Entity collection that the pick commands write into; ClipDwg points it at an existing
        /// floor's collection, so a pick changes that floor in place.
        /// </summary>
        private FloorEntitys mSelEnts = new FloorEntitys();
        /// <summary>
        /// Dimension styles keyed by name, gathered over every pick made in this form; the first
        /// style seen for a name is kept.
        /// </summary>
        private Dictionary<string, DimType> mDimTypes = new Dictionary<string, DimType>();
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 拾取楼层表ToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem 插入行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 删除行ToolStripMenuItem;
        public ReadDwg( string pathName )
        {
            InitializeComponent();
            ReadDwgForm = this;
            int left = Grand.ConfigKeeper.GetValue<int>( "LZSJ_CADLeft", 0 );
            int top = Grand.ConfigKeeper.GetValue<int>( "LZSJ_CADTop", 0 );
            int width = Grand.ConfigKeeper.GetValue<int>( "LZSJ_CADWidth", 0 );
            int height = Grand.ConfigKeeper.GetValue<int>( "LZSJ_CADHeight", 0 );
            // A stored width or height of 0 means no saved normal-size geometry, so the form opens
            // maximized with a splitter distance of 100.
            if( width == 0 || height == 0 )
            {
                this.WindowState = FormWindowState.Maximized;
                this.splitContainer1.SplitterDistance = 100;
            }
            else
            {
                this.Size = new Size( width, height );
                this.Location = new Point( left, top );
                splitContainer1.SplitterDistance = Grand.ConfigKeeper.GetValue<int>( "LZSJ_SplitterDistance", 100 );
            }
            mDrawing.Dock = DockStyle.Fill;
            splitContainer1.Panel2.Controls.Add( mDrawing );
            gridView = new FloorGridView();
            splitContainer1.Panel1.Controls.Add( gridView ); ;
            // Floors are added from the last one to the first, so the grid ends up in reverse
            // order of PillarForm.FloorGridView; the closing handler reverses it again.
            for( int i = PillarForm.FloorGridView.Count - 1; i >= 0; i-- )
            {
                gridView.AddFloor( PillarForm.FloorGridView[i], false );
            }
            // Inserts the placeholder row at index 0 only after all floors are added, so it stays
            // on top.
            gridView.Rows.Insert( 0, 1 );
            gridView.RowHeaderMouseClick += RowHeaderMouseClick;
            gridView.CellPainting += CellPainting;
            mDrawing.OpenDwg( pathName );
        }
        /// <summary>
        /// Paints each cell normally, then draws an icon in the row header. It uses a plus icon for
        /// row 0, qigetupian for a floor row that has entities, and qiege on top for the selected
        /// floor row. Icons are drawn 8 pixels up and left of the header's centre; a header at X=0,
        /// Y=22, 40 by 22 gives a centre of (20,33) and an icon at (12,25).
        /// </summary>
        private void CellPainting( object sender, DataGridViewCellPaintingEventArgs e )
        {
            if( gridView == null ) { return; }
            // Despite its name, this holds the index of the first selected row, or -1 if none is
            // selected.
            int height = -1;
            if( gridView.SelectedRows.Count > 0 )
            {
                height = gridView.SelectedRows[0].Index;
            }
            Rectangle r = e.CellBounds;
            PointF pt = new PointF( r.X + r.Width / 2, r.Y + r.Height / 2 );
            e.Paint( e.CellBounds, e.PaintParts );
            if( e.RowIndex > 0 && e.ColumnIndex == -1 && gridView[e.RowIndex].Ents.Count > 0 )
            {
                e.Graphics.DrawImage( Properties.Resources.qigetupian, pt.X - 8, pt.Y - 8 );
            }
            if( e.RowIndex == 0 && e.ColumnIndex == -1 )
            {
                e.Graphics.DrawImage( Properties.Resources.jiahao, pt.X - 8, pt.Y - 8 );
            }
            else if( e.RowIndex == height && e.ColumnIndex == -1 && e.RowIndex > 0 )
            {
                e.Graphics.DrawImage( Properties.Resources.qiege, pt.X - 8, pt.Y - 8 );
            }
            e.Handled = true;
        }
        /// <summary>
        /// A left click on row 0 picks entities for a new floor; a left click on any other row
        /// picks entities for that floor. A right click remembers the row and opens the
        /// insert/delete menu.
        /// </summary>
        void RowHeaderMouseClick( object obj, DataGridViewCellMouseEventArgs e )
        {
            if( e.Button == MouseButtons.Left )
            {
                if( e.RowIndex == 0 )
                {
                    ClipDwg2();
                    return;
                }
                else if( e.RowIndex > 0 )
                {
                    PillarFloor floor = gridView[e.RowIndex];
                    this.ClipDwg( floor.Ents );
                    return;
                }
            }
            else if( e.Button == MouseButtons.Right )
            {
                _ClickRowIndex = e.RowIndex;
                // Menu Y is row 0's height times (index + 1), which assumes all rows are equally
                // tall; with 22-pixel rows and index 3 it is 88.
                int height = (gridView.Rows[0].Height) * (e.RowIndex + 1);
                contextMenuStrip2.Show( this, new Point( e.X, height ) );
            }
        }

        private void 删除行ToolStripMenuItem_Click( object sender, EventArgs e )
        {
            // Skips the placeholder row 0 and header clicks of -1.
            if( _ClickRowIndex <= 0 ) { return; }
            gridView.RemoveFloor( gridView[_ClickRowIndex] );
            // The placeholder row is removed before SetUpDown and put back after it.
            gridView.Rows.RemoveAt( 0 );
            gridView.SetUpDown();
            gridView.Rows.Insert( 0, 1 );
        }

        private void 插入行ToolStripMenuItem_Click( object sender, EventArgs e )
        {
            if( _ClickRowIndex <= 0 ) { return; }
            PillarFloor floor = new PillarFloor( "jrh", 3000 );
            gridView.Rows.RemoveAt( 0 );
            // After row 0 is removed, every floor moves up by one index, so _ClickRowIndex - 1 is
            // the clicked floor. For example, a click on row 3 inserts the new floor at index 2,
            // ahead of the clicked floor.
            gridView.InsertFloor( floor, _ClickRowIndex - 1 );
            gridView.Rows.Insert( 0, 1 );
        }
        /// <summary>
        /// Fills a floor made from a row-0 pick with a generated name, a height of 3000 and one
        /// joint entry, then adds it. The placeholder row is removed before the add and restored
        /// after it.
        /// </summary>
        private void AddNewFloor( PillarFloor floor )
        {
            gridView.Rows.RemoveAt( 0 );
            string num = gridView.GetNewFloorName();
            floor.Name = num;
            floor.Height = 3000;
            floor.Num = 1;
            floor.Building = gridView;
            FloorJieTou t = floor.mJieTous.Add( 1 );
            t.mDiameters = new int[] { 14, 16, 18, 20, 22, 25, 28, 32 };
            int len = floor.GetBotJiaMi();
            // The high length is GetBotJiaMi and the low length is 700 less. For example, 1500
            // gives "1500"/"800". If the low length would fall below 500 (for example 1000 gives
            // 300), the lengths fall back to "1000"/"500".
            int len2 = len - 700;
            if( len2 >= 500 ) { t.mHighLength = len.ToString(); t.mLowLength = len2.ToString(); }
            else { t.mHighLength = "1000"; t.mLowLength = "500"; }
            gridView.AddFloor( floor, true );
            gridView.Rows.Insert( 0, 1 );
        }
        internal void SelectEntitys( IntPtr ptr, int id )
        {
            ZhuJiaoHu.Manfunc( mDrawing, id, ptr );
        }
        private void ReadDwg_FormClosing( object sender, FormClosingEventArgs e )
        {
            // When maximized, only left and top are reset to 0. Width and height keep their last
            // normal-size values, so a form never saved at normal size opens maximized again.
            Grand.ConfigKeeper.SetValue<int>( "LZSJ_SplitterDistance", this.splitContainer1.SplitterDistance );
            if( this.WindowState == FormWindowState.Maximized )
            {
                Grand.ConfigKeeper.SetValue<int>( "LZSJ_CADLeft", 0 );
                Grand.ConfigKeeper.SetValue<int>( "LZSJ_CADTop", 0 );
            }
            else
            {
                Grand.ConfigKeeper.SetValue<int>( "LZSJ_CADLeft", this.Left );
                Grand.ConfigKeeper.SetValue<int>( "LZSJ_CADTop", this.Top );
                Grand.ConfigKeeper.SetValue<int>( "LZSJ_CADWidth", this.Width );
                Grand.ConfigKeeper.SetValue<int>( "LZSJ_CADHeight", this.Height );
            }

            // Floors are written back only if the grid has more than the placeholder row. The loop
            // stops at index 1 so row 0 is never copied, and it runs backwards to undo the
            // reversal made in the constructor.
            if( gridView.Rows.Count > 1 )
            {
                PillarForm.FloorGridView.Level = gridView[gridView.Rows.Count - 1].Level;
                PillarForm.FloorGridView.Rows.Clear();
                for( int i = gridView.Count - 1; i > 0; i-- )
                {
                    gridView[i].Building = PillarForm.FloorGridView;
                    PillarForm.FloorGridView.AddFloor( gridView[i], false );
                }
            }
            mDrawing.Dispose();
        }
        /// <summary>
        /// Runs the pick with the given floor's own collection as the target.
        /// </summary>
        internal void ClipDwg( FloorEntitys ents )
        {
            mSelEnts = ents;
            mDrawing.Command( ClipDwgPaper, true );
        }
        /// <summary>
        /// Starts with a fresh collection, so the pick creates a new floor rather than changing an
        /// existing one.
        /// </summary>
        internal void ClipDwg2()
        {
            mSelEnts = new FloorEntitys();
            mDrawing.Command( ClipDwgPaper2, true );
        }
        void ClipDwgPaper2( Editor e )
        {
            // Entities that are SelectRect are excluded, so rectangles drawn by earlier picks
            // cannot be picked again. Any status other than RightDefault ends the pick with no
            // change.
            var res = e.PickEntityS( "翻模“”请指定第一角点", p => !( p is SelectRect ) );
            if( res.Status != PromptStatus.RightDefault ) { return; }
            SelectRect rect = new SelectRect( res.Bound );
            // Adds a yellow rectangle to the drawing to mark the picked area.
            e.AddEntity( rect, true );

            for( int i = 0; i < res.Value.Length; i++ )
            {
                DimType type = null;
                string name = "";
                if( res.Value[i] is AcDimAligned )
                {
                    type = ( res.Value[i] as AcDimAligned ).DimType;
                    name = ( res.Value[i] as AcDimAligned ).DimTypeName;
                }
                else if( res.Value[i] is AcDimLinear )
                {
                    type = ( res.Value[i] as AcDimLinear ).DimType;
                    name = ( res.Value[i] as AcDimLinear ).DimTypeName;
                }
                // Only AcDimAligned and AcDimLinear entities supply a style. Each name is cloned
                // and stored once, and later picks reuse the stored clone.
                if( type != null && !mDimTypes.Keys.Contains( name ) )
                {
                    DimType cl = type.Clone();
                    mDimTypes.Add( name, cl );
                }
            }
            mSelEnts.mDimTypes = mDimTypes;
            // The entities are copied, so moving them below leaves the drawing itself unchanged.
            var ents = res.Value.Select( p => p.Copy() ).ToArray();
            mSelEnts.Clear();
            mSelEnts.AddDwgEnts( ents );
            Point2d pt = new Point2d( res.Bound.X1, res.Bound.Y1 );
            // Moves the picked corner (X1, Y1) to the origin; with X1=1200 and Y1=500, a point at
            // (1500,800) becomes (300,300).
            Vector3d vec = new Vector3d( -pt.X, -pt.Y, 0 );
            Matrax3d mat = Matrax3d.CreateTranslated( vec );

            mSelEnts.Transform( mat );
            // An empty pick makes no new floor.
            if( mSelEnts.Count > 0 )
            {
                PillarFloor fl = new PillarFloor();
                fl.Ents = mSelEnts;
                AddNewFloor( fl );
            }
        }
        /// <summary>
        /// Does the same as ClipDwgPaper2, but writes into the existing floor's collection and
        /// keeps the form on top while the pick runs. TopMost is cleared on both the cancel path
        /// and the normal exit.
        /// </summary>
        void ClipDwgPaper( Editor e )
        {
            this.TopMost = true;

            var res = e.PickEntityS( "翻模“”请指定第一角点", p => !( p is SelectRect ) );
            if( res.Status != PromptStatus.RightDefault ) { this.TopMost = false; return; }
            SelectRect rect = new SelectRect( res.Bound );
            e.AddEntity( rect, true );

            for( int i = 0; i < res.Value.Length; i++ )
            {
                DimType type = null;
                string name = "";
                if( res.Value[i] is AcDimAligned )
                {
                    name = ( res.Value[i] as AcDimAligned ).DimTypeName;
                    type = ( res.Value[i] as AcDimAligned ).DimType;
                }
                else if( res.Value[i] is AcDimLinear )
                {
                    type = ( res.Value[i] as AcDimLinear ).DimType;
                    name = ( res.Value[i] as AcDimLinear ).DimTypeName;
                }
                if( type != null && !mDimTypes.Keys.Contains( name ) )
                {
                    DimType cl = type.Clone();
                    mDimTypes.Add( name, cl );
                }
            }
            mSelEnts.mDimTypes = mDimTypes;
            var ents = res.Value.Select( p => p.Copy() ).ToArray();
            mSelEnts.Clear();
            mSelEnts.AddDwgEnts( ents );
            Point2d pt = new Point2d( res.Bound.X1, res.Bound.Y1 );
            Vector3d vec = new Vector3d( -pt.X, -pt.Y, 0 );
            Matrax3d mat = Matrax3d.CreateTranslated( vec );

            mSelEnts.Transform( mat );
            this.TopMost = false;
        }
        protected override void WndProc( ref Message m )
        {
            // Message 1025 with WParam 1 opens the floor-table dialog, with SetData taking its
            // result. All messages still go on to the base handler.
            if( m.Msg == 1025 )
            {
                if( m.WParam.ToInt32() == 1 )// 楼层读取表
                {
                    LouCengForm f = new LouCengForm( this );
                    f.onMaxForm += SetData;
                    f.ShowDialog2( this );
                }
            }
            base.WndProc( ref m );
        }
        private void contextMenuStrip1_Opening( object sender, CancelEventArgs e )
        {
            // Cancels the menu once the grid holds any floor, so a table can only be picked into a
            // grid that has just the placeholder row.
            if( gridView != null && gridView.Rows.Count > 1 )
            {
                e.Cancel = true;
            }
        }

        private void 拾取楼层表ToolStripMenuItem_Click( object sender, EventArgs e )
        {
            mDrawing.Command( LouCengForm._ReadTable, true );
        }

        /// <summary>
        /// Rebuilds the grid from the dialog's table, reading the rows from last to first. Column 0
        /// is the name, column 2 the height, and column 3 an optional concrete override. Level
        /// comes from column 1 of the last row. Values read with Grand.Text.Val are multiplied by
        /// 1000 and truncated to int; if Val gives 3.6, the height is 3600.
        /// </summary>
        private void SetData( DataGridView dgv, string[] strs )
        {
            if( gridView == null ) { gridView = new FloorGridView(); }
            else { gridView.Rows.Clear(); }
            gridView.Enabled = true;
            gridView.Level = (int)( Grand.Text.Val( dgv.Rows[dgv.Rows.Count - 1].Cells[1].Value + "" ) * 1000 );
            // strs must hold at least two items: the quake text first and the concrete text
            // second.
            gridView.QuakeString = strs[0] + "";
            gridView.ConcreteString = strs[1];
            for( int i = dgv.Rows.Count - 1; i >= 0; i-- )
            {
                PillarFloor floor = new PillarFloor();
                floor.Building = gridView;
                floor.Num = 1;
                floor.Name = dgv.Rows[i].Cells[0].Value + "";
                floor.Height = (int)( Grand.Text.Val( dgv.Rows[i].Cells[2].Value + "" ) * 1000 );
                string newC = dgv.Rows[i].Cells[3].Value + "";
                if( newC != "" )
                {
                    floor.ConcreteString = newC;
                }
                gridView.AddFloor( floor, false );
            }
            // SetUpDown and SetFloor run after all floors are added, and the placeholder row 0 is
            // restored last.
            gridView.SetUpDown();
            gridView.SetFloor();
            gridView.Rows.Insert( 0, 1 );
        }
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// Builds the split container, the floor-table menu on the left panel, and the
        /// insert/delete row menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip( this.components );
            this.拾取楼层表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip( this.components );
            this.插入行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ( (System.ComponentModel.ISupportInitialize)( this.splitContainer1 ) ).BeginInit();
            this.splitContainer1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point( 0, 0 );
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.ContextMenuStrip = this.contextMenuStrip1;
            this.splitContainer1.Size = new System.Drawing.Size( 641, 491 );
            this.splitContainer1.SplitterDistance = 103;
            this.splitContainer1.TabIndex = 0;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.拾取楼层表ToolStripMenuItem} );
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size( 137, 26 );
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler( this.contextMenuStrip1_Opening );
            // 
            // 拾取楼层表ToolStripMenuItem
            // 
            this.拾取楼层表ToolStripMenuItem.Name = "拾取楼层表ToolStripMenuItem";
            this.拾取楼层表ToolStripMenuItem.Size = new System.Drawing.Size( 136, 22 );
            this.拾取楼层表ToolStripMenuItem.Text = "拾取楼层表";
            this.拾取楼层表ToolStripMenuItem.Click += new System.EventHandler( this.拾取楼层表ToolStripMenuItem_Click );
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.插入行ToolStripMenuItem,
            this.删除行ToolStripMenuItem} );
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size( 113, 48 );
            // 
            // 插入行ToolStripMenuItem
            // 
            this.插入行ToolStripMenuItem.Name = "插入行ToolStripMenuItem";
            this.插入行ToolStripMenuItem.Size = new System.Drawing.Size( 112, 22 );
            this.插入行ToolStripMenuItem.Text = "插入行";
            this.插入行ToolStripMenuItem.Click += new System.EventHandler( this.插入行ToolStripMenuItem_Click );
            // 
            // 删除行ToolStripMenuItem
            // 
            this.删除行ToolStripMenuItem.Name = "删除行ToolStripMenuItem";
            this.删除行ToolStripMenuItem.Size = new System.Drawing.Size( 112, 22 );
            this.删除行ToolStripMenuItem.Text = "删除行";
            this.删除行ToolStripMenuItem.Click += new System.EventHandler( this.删除行ToolStripMenuItem_Click );
            // 
            // ReadDwg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 641, 491 );
            this.Controls.Add( this.splitContainer1 );
            this.Name = "ReadDwg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "已读取CAD图形";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.ReadDwg_FormClosing );
            ( (System.ComponentModel.ISupportInitialize)( this.splitContainer1 ) ).EndInit();
            this.splitContainer1.ResumeLayout( false );
            this.contextMenuStrip1.ResumeLayout( false );
            this.contextMenuStrip2.ResumeLayout( false );
            this.ResumeLayout( false );

        }
        /// <summary>
        /// Marks a picked area in the drawing by drawing a yellow closed polyline through the four
        /// corners of the area, in the order (X1,Y1), (X1,Y2), (X2,Y2), (X2,Y1).
        /// </summary>
        private class SelectRect : Entity
        {
            private Bound2d mBound;
            public SelectRect()
            {
            }
            public SelectRect( Bound2d box )
            {
                mBound = box;
            }
            public override void Draw( Geometry g )
            {
                Point2d[] pts = new Point2d[4];
                pts[0] = new Point2d( mBound.X1, mBound.Y1 );
                pts[1] = new Point2d( mBound.X1, mBound.Y2 );
                pts[2] = new Point2d( mBound.X2, mBound.Y2 );
                pts[3] = new Point2d( mBound.X2, mBound.Y1 );
                g.SetColor( System.Drawing.Color.Yellow );
                g.DrawPolyline( pts, 10, true );
            }
        }
    }
}
