using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// The field part of the main window: the controls that InitializeComponent (PillarForm.InitializeComponent.cs)
    /// creates, and the window's state.
    /// </summary>
    public partial class PillarForm
    {
        private IContainer components = null;
        private SplitContainer splitContainer1;
        private Panel panel2;
        private SplitContainer splitContainer2;
        private Panel panel3;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton2;
        private ToolStripButton toolStripButton3;
        private ToolStripButton toolStripButton4;
        private ToolStripButton toolStripButton5;
        private TabControl tabControl2;
        private TabPage tabPage3;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private ListView listView1;
        private TabPage tabPage2;
        private TreeView treeView1;
        private ToolStrip toolStrip3;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripButton10;
        private ToolStripButton toolStripButton11;
        private ToolStripButton toolStripButton36;
        private ToolStripButton toolStripButton18;
        private ToolStripButton toolStripButton54;
        private TabPage tabPage4;
        private TabControl tabControl3;
        private TabPage tabPage5;
        private TabPage tabPage6;
        private PropertyGrid propertyGrid2;
        private GroupBox groupBox1;
        private Button button4;
        private Button button3;
        private Button button2;
        private Label label1;
        private Button button1;
        private TextBox textBox1;
        private TabPage tabPage7;
        private Button button5;
        private TabPage tabPage8;
        private ToolStrip toolStrip5;
        private ToolStripButton toolStripButton21;
        private ToolStripButton toolStripButton22;
        private ToolStripButton toolStripButton46;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripButton toolStripButton49;
        private ToolStripButton toolStripButton51;
        private ToolStripButton toolStripButton53;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripButton toolStripButton7;
        private ToolStripButton toolStripButton23;
        private ToolStripButton toolStripButton26;
        private ToolStripButton toolStripButton19;
        private ToolStripButton toolStripButton24;
        private ToolStripButton toolStripButton25;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripButton toolStripButton27;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripButton toolStripButton34;
        private ToolStripButton toolStripButton48;
        private ToolStripButton toolStripButton28;
        private ToolStripButton toolStripButton20;
        private ToolStripButton toolStripButton32;
        private ToolStripButton toolStripButton30;
        private ToolStripButton toolStripButton33;
        private ToolStripButton toolStripButton31;
        private ToolStripButton toolStripButton29;
        private ToolStripButton toolStripButton37;
        private ToolStripButton toolStripButton38;
        private ToolStripButton toolStripButton39;
        private ToolStripButton toolStripButton44;
        private ToolStripButton toolStripButton50;
        private ToolStripButton toolStripButton47;
        private DataGridViewTextBoxColumn 层名;
        private DataGridViewTextBoxColumn 标高;
        private DataGridViewTextBoxColumn 层高;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem 属性ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem 添加ToolStripMenuItem;
        private ToolStripMenuItem 读取楼层表ToolStripMenuItem;
        private ToolStripMenuItem 删除ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem 切割ToolStripMenuItem;
        private ToolStripMenuItem 复制图纸ToolStripMenuItem;
        private ToolStripMenuItem 复制全部ToolStripMenuItem;
        private ToolStripMenuItem 桩高不变ToolStripMenuItem;
        private ToolStripMenuItem 柱筋长度不变ToolStripMenuItem;
        private ToolStripMenuItem 重新计算ToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem 另存为DWGToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripMenuItem 打开工程文件夹ToolStripMenuItem;
        private ImageList imageList1;
        private ToolStripPanel BottomToolStripPanel;
        private ToolStripPanel TopToolStripPanel;
        private ToolStripPanel RightToolStripPanel;
        private ToolStripPanel LeftToolStripPanel;
        private ToolStripContentPanel ContentPanel;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem aaaToolStripMenuItem;
        private ToolStripMenuItem 新建ToolStripMenuItem;
        private ToolStripMenuItem 打开ToolStripMenuItem;
        private ToolStripMenuItem 保存ToolStripMenuItem;
        private ToolStripMenuItem 另存为ToolStripMenuItem;
        private ToolStripMenuItem 导出ToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem 项目ToolStripMenuItem;
        private ToolStripMenuItem 设置ToolStripMenuItem2;
        private ToolStripMenuItem 柱大样ToolStripMenuItem1;
        private ToolStripMenuItem 导入柱大样库ToolStripMenuItem;
        private ToolStripMenuItem 改高度ToolStripMenuItem1;
        private ToolStripMenuItem 改标高ToolStripMenuItem;
        private ToolStripMenuItem 改顶标高ToolStripMenuItem;
        private ToolStripMenuItem 修改基顶标高ToolStripMenuItem;
        private ToolStripMenuItem 改梁高ToolStripMenuItem;
        private ToolStripMenuItem 止水板高度ToolStripMenuItem;
        private ToolStripMenuItem 修改下箍筋高度或数量ToolStripMenuItem1;
        private ToolStripMenuItem 插筋与封顶ToolStripMenuItem1;
        private ToolStripMenuItem 封顶ToolStripMenuItem;
        private ToolStripMenuItem 插筋一次到顶ToolStripMenuItem;
        private ToolStripMenuItem 插筋非角直锚ToolStripMenuItem1;
        private ToolStripMenuItem 改插入长度ToolStripMenuItem;
        private ToolStripMenuItem 延伸到地形ToolStripMenuItem;
        private ToolStripMenuItem 修改插筋下断长度ToolStripMenuItem;
        private ToolStripMenuItem 延伸到屋顶ToolStripMenuItem;
        private ToolStripMenuItem 其他工具ToolStripMenuItem1;
        private ToolStripMenuItem 重连ToolStripMenuItem;
        private ToolStripMenuItem 重算ToolStripMenuItem;
        private ToolStripMenuItem 编号ToolStripMenuItem;
        private ToolStripMenuItem 自动编号ToolStripMenuItem;
        private ToolStripMenuItem 自动编号水平ToolStripMenuItem;
        private ToolStripMenuItem 手动编号ToolStripMenuItem;
        private ToolStripMenuItem 查询柱筋根数直径变化ToolStripMenuItem;
        private ToolStripMenuItem 清除标记ToolStripMenuItem;
        private ToolStripMenuItem 锁定柱ToolStripMenuItem;
        private ToolStripMenuItem 锁定ToolStripMenuItem;
        private ToolStripMenuItem 解锁ToolStripMenuItem;
        private ToolStripMenuItem 变径处理ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripMenuItem 修改桩高ToolStripMenuItem;
        private ToolStripMenuItem 测量数据ToolStripMenuItem;
        private ToolStripMenuItem 导出测量表ToolStripMenuItem;
        private ToolStripMenuItem 导入测量表ToolStripMenuItem;
        private ToolStripMenuItem 说明ToolStripMenuItem;
        private ToolStripMenuItem 墙ToolStripMenuItem;
        private ToolStripMenuItem 识别墙线ToolStripMenuItem;
        private ToolStripMenuItem 识别墙ToolStripMenuItem;
        private ToolStrip toolStrip2;
        private ToolStripButton toolStripButton12;
        private ToolStripButton toolStripButton13;
        private ToolStripButton toolStripButton40;
        private ToolStripButton toolStripButton9;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton toolStripButton15;
        private ToolStripButton toolStripButton16;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripButton toolStripButton35;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripButton toolStripButton8;
        private ToolStripButton toolStripButton45;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripButton toolStripButton6;
        private ToolStripButton toolStripButton42;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton toolStripButton41;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton toolStripButton43;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripButton toolStripButton17;
        private StatusStrip statusStrip1;
        private ToolStrip toolStrip4;
        private ToolStripButton toolStripButton14;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 柱镜像ToolStripMenuItem;
        private ToolStripMenuItem 图纸镜像ToolStripMenuItem;
        private System.Windows.Forms.Timer timer1;

        /// <summary>The building (floor list) of the open project; null until a project is created or opened.</summary>
        internal static FloorGridView FloorGridView;
        /// <summary>This window's handle, for messages posted by the editors (2000, 2020, 2021, 1036).</summary>
        internal static IntPtr Hwnd = IntPtr.Zero;
        /// <summary>0 for projects made before the new connection data, 1 for a project created here.</summary>
        internal static int CreateVersion;
        /// <summary>The columns handed from a command to the window-message handler.</summary>
        internal static object Command_Obj;
        /// <summary>The wall list of the current floor (tab 5).</summary>
        internal static WallGridView mWallGridView = new WallGridView(null);
        /// <summary>Roof corners collected so far; later roofs snap to their heights.</summary>
        private static List<Grand.Point3d> ptList = new List<Grand.Point3d>();

        // Cached delegates over the static helpers of PillarForm.FloorViewAndHelpers.cs, made on first use.
        private static Action<Snow.Entity> tv;
        private static Func<Snow.Entity, bool> tw;
        private static Func<Grand.Point3d, Grand.Point2d> tx;
        private static Func<Grand.Point3d, Grand.Point2d> ty;
        private static Func<Snow.Entity, bool> tz;
        private static Func<Snow.Entity, bool> ua;
        private static Action<Snow.Entity> ub;
        private static Comparison<Snow.Entity> uc;
        private static Func<Snow.Entity, bool> ud;

        /// <summary>The drawing canvas; the constructor docks it into splitContainer1.Panel2.</summary>
        private Snow.SnowDraw sd = new Snow.SnowDraw();
        /// <summary>The calling window given by "-from=&lt;hwnd&gt;", returned for message 1030/0.</summary>
        private IntPtr OutMainForm = IntPtr.Zero;
        /// <summary>Title prefix after a save, as OpenFile builds it.</summary>
        private string CreateFileText = "竖向构件布筋系统 -  版本:";
        /// <summary>The project's base folder (set by SetBuilding).</summary>
        internal string PathString
        {
            get { return mPathString; }
        }

        private CheckBox mLinkCheckBox;
        private CheckBox mChangDuanBox;
        private CheckBox mJiaoMaoBox;
        private CheckBox mOtherBox;
        private CheckBox mShowUpBox;
        private CheckBox mShowDnBox;
        private ComboBox mColorBox;
        /// <summary>The preset entity colours; the colour box's entry 7 (after them) picks any colour.</summary>
        private Color[] colors = new Color[] { Color.Red, Color.Yellow, Color.Lime, Color.Cyan, Color.Blue, Color.Magenta, Color.White };
        private string[] colorNames = new string[] { "红", "黄", "绿", "青", "蓝", "洋红", "白", "自定义" };
        /// <summary>The colour the closed colour box shows (FloorGridView.mColor).</summary>
        private Color defaultColor = Color.White;

        private PillarOper.PatternForm patternForm;
        private ReadDwg mReadDwg;
        private 楼层相关.DiXingForm mDiXingForm;
        private PrintTableForm mForm;
        private PrintForm printForm;
        private 自动保存 _AutoSaveForm;
        private HistoryPath _HistoryPath;

        /// <summary>The floor and row the floor list's context menu was opened on.</summary>
        private PillarFloor SetFocusFloor;
        private int SetFocusFloorIndex = -1;
        /// <summary>Set when a project replaces the floors, so the next floor opened is shown whole.</summary>
        private bool fNew;
        private List<Snow.Entity> _SelectEnts;
        private List<Snow.Entity> mToTableEnts = new List<Snow.Entity>();
        private PillarOper.Shape mCurShape;
        private ShapePass _EditDaYang;
        private WallListData _SelShape;
        private int _DrawWallType;

        // Match of bars (message 2000): the kind and the grouping flags.
        private int mPiPeiType;
        private bool fChangDuan;
        private bool fDiameter;

        // Values the commands keep between runs; each prompt shows it and a typed keyword replaces it.
        private string _BianHao = "";
        private string _ChongLianDis = "";
        /// <summary>"-0.03" stands for "not set yet": the roof command then starts from the floor's top.</summary>
        private string _RoofLevel = "-0.03";
        private int _LevelCha;
        private int _LevelCha2;
        private int _JiDingLevel;
        private int _BeamHeight;
        private int _ZhiShuiBan;
        private int _GuJinDis;
        /// <summary>New lower-cut lengths of the starter bars (short, long); 0 means "do not modify".</summary>
        private int MVALUE1;
        private int MVALUE2;
    }
}
