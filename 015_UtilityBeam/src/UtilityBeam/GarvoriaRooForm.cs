/*
 * Hosts the roof fold-beam drawing window: a toolbar over a SnowDraw canvas that shows and edits
 * the entities of one UtilityViewBase. AddEntity stores that data in the static CurrentData, asks
 * it for its fold-beam entities, and loads them into the canvas. Most toolbar buttons only set a
 * value on RebarCommands and then send a named command to the canvas. The snowDraw_RemoveEntity
 * handler vetoes or extends deletions so that undo records and rebar path indices stay consistent.
 * CurrentData is shared with the static OutBook and is cleared when the window closes. Toggle
 * buttons mirror flags held in GeometryHelpers.Setup.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BeamRebarDrafting;
using BeamRebarTools;
using BeamSettings;
namespace UtilityBeam
{
    /// <summary>
    /// A WinForms window that also implements IShow; all editing happens through the embedded
    /// snowDraw control.
    /// </summary>
    public class GarvoriaRooForm : Form, IShow
    {
        #region 数据

        /// <summary>
        /// Static, so there is one value for every instance of the form and for the static OutBook.
        /// AddEntity sets it and FormClosed sets it back to null. Each handler that reads it must
        /// allow for null, because the window may be open with no data loaded.
        /// </summary>
        internal static UtilityViewBase CurrentData;

        #endregion

        #region 操作记录管理
        /// <summary>
        /// 绘图控件
        /// </summary>
        public SnowDraw GetSnowDraw
        {
            // Returns the same control as XuanFuName; both give outside code direct access to the
            // canvas.
            get { return snowDraw; }
        }

        /// <summary>
        /// 撤销
        /// </summary>
        public void PushRecord()
        {
            // Only forwards to the canvas; the form keeps no undo history of its own.
            snowDraw.PushRecord();
        }
        /// <summary>
        /// 重做操作
        /// </summary>
        public void PopRecord()
        {
            // Forwards to the canvas, like PushRecord.
            snowDraw.PopRecord();
        }

        #endregion

        public GarvoriaRooForm()
        {
            // Only builds the controls. Event wiring and the toolbar refresh wait for form_Load,
            // and data arrives later through AddEntity.
            InitializeComponent();
        }
        /// <summary>
        /// 输出
        /// </summary>
        /// <param name="book"></param>
        public static void OutBook(BookOutput book, object es)
        {
            // Does nothing unless data is loaded, its editor exists, and it holds at least one
            // RooRingJinView or RooGangJinView. For example, a beam with only ridges and pillars
            // adds nothing to the book.
            if (CurrentData == null) return;
            if (CurrentData.editor == null) return;
            if (CurrentData.editor.GetEntities().Count(d => d is RooRingJinView || d is RooGangJinView) == 0) return;
            // The caller's book is passed through. InvisibleBtn_Click makes the same call with
            // null.
            CurrentData.editor.BuildRooBook(book);
        }

        #region 事件响应
        /// <summary>
        /// 删除事件
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void snowDraw_RemoveEntity(Snow.Entity a, System.ComponentModel.CancelEventArgs b)
        {
            // Ridges, pillars and FocusEntityR items can never be deleted from the canvas, so the
            // veto is set first, before any rebar handling.
            b.Cancel = (a is RooRidgeView || a is RooPillarView) || a is FocusEntityR;
            // Deleting a whole group also deletes every rebar the editor lists for that group.
            // Each removal gets its own undo record.
            if (a is RooGangJinGroupView)
            {
                Object o = a.Doc();
                // Work is done only when the entity belongs to a SnowDraw document. Otherwise the
                // deletion goes ahead with no extra bookkeeping.
                if (o != null && o is SnowDraw)
                {
                    RooGangJinGroupView RGJGV = (RooGangJinGroupView)a;
                    List<RooGangJinView> list = CurrentData.editor.FindGangJinsOf(RGJGV);
                    Editor editor = ((SnowDraw)o).GetEditor();
                    foreach (RooGangJinView item in list)
                    {
                        editor.AddRecord(new RevokeModify(item));
                        // The flag is set before Remove so that the RooGangJinView branch below,
                        // which checks IsRemoving, leaves the group's paths alone for these
                        // rebars.
                        item.IsRemoving = true;
                        editor.Remove(item);
                    }
                }
            }
            else if (a is RooGangJinView)
            {
                RooGangJinView rgjv = (RooGangJinView)a;
                // Rebars flagged by the group branch above skip this block. Only a rebar deleted
                // by itself changes its group's paths.
                if (!rgjv.IsRemoving)
                {
                    Object o = a.Doc();
                    if (o != null && o is SnowDraw)
                    {
                        Editor editor = ((SnowDraw)o).GetEditor();
                        RooGangJinGroupView r = rgjv.Group;
                        List<RooGangJinView> list = CurrentData.editor.FindGangJinsOf(r);
                        //检测一个缝内的钢筋是否只剩下一支,一支就不允许再删除了
                        if (list.Count == 1)
                        {
                            // Cancelling leaves the group with its one remaining rebar. Nothing is
                            // recorded or changed.
                            b.Cancel = true;
                            return;
                        }
                        // A PathIndex at or past the end of the group's paths is skipped. The
                        // rebar is then deleted without any path bookkeeping.
                        if (rgjv.PathIndex < r.paths.Length)
                        {
                            // The group's undo record is added before the path is cleared, so undo can
                            // restore the removed path.
                            RevokeModify rm = new RevokeModify(r);
                            editor.AddRecord(rm);
                            int i = rgjv.PathIndex;
                            // Clears the removed rebar's slot before the empty paths are dropped.
                            r[i] = null;
                            r.RemoveEmptyPaths();
                            // The deleted rebar leaves the list, so the loop below shifts only its
                            // siblings.
                            list.Remove(rgjv);
                            foreach (RooGangJinView item in list)
                            {
                                // Siblings below the removed index keep their PathIndex. Those at
                                // or above it move down one, and each change gets an undo record.
                                // Example: siblings at 0, 1, 2 and 3 with i = 1: after the
                                // removal, 0 stays 0, 2 becomes 1 and 3 becomes 2.
                                if (item.PathIndex < i)
                                    continue;
                                editor.AddRecord(new RevokeModify(item));
                                item.PathIndex--;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 添加实体
        /// </summary>
        /// <param name="garvoriaData"></param>
        public void AddEntity(UtilityViewBase garvoriaData)
        {
            // Replaces the shared data for every instance before anything is loaded.
            // GetEditEntitys runs first so that the editor's entities exist when the canvas reads
            // them.
            CurrentData = garvoriaData;
            CurrentData.GetEditEntitys(IGarvoriaType.屋面折梁);
            snowDraw.LoadEntityS(CurrentData.editor.GetEntities());
            // ShowAll follows loading so that the view fits the entities just loaded.
            snowDraw.ShowAll();
            // Syncs the lock button's state with the newly loaded data.
            GarvoriaFrom.LoadLock(lockToolButton, CurrentData);
        }
        /// <summary>
        /// 窗体载入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void form_Load(object sender, EventArgs e)
        {
            // The delete handler is attached once here. Until the form loads, deletions on the
            // canvas pass through with no veto.
            snowDraw.RemoveEntity += new SnowDraw.RemoveEvent(snowDraw_RemoveEntity);
            snowDraw.SimpleTool = true;//精简工具栏
            // CreatShade must run before either drop-down opens. It assigns the integer Tags that
            // the paint and click handlers cast, and without it those casts would fail on a null
            // Tag.
            UpdateToggleStates();
            CreatShade();
            SetGuDing();
        }
        /// <summary>
        /// 设置显示或隐藏
        /// </summary>
        internal void UpdateToggleStates()
        {
            // Reads the three global display flags into the buttons. The third argument is false
            // here and true in the click handlers that flip the flags.
            GarvoriaFrom.SetButtonState(but_yaojin, GeometryHelpers.Setup.Main_YaoJinTongChang, false);
            GarvoriaFrom.SetButtonState(but_dijin, GeometryHelpers.Setup.Main_DiJinTongChang, false);
            GarvoriaFrom.SetButtonState(but_poutu, GeometryHelpers.Setup.IsPoKouEnabled, false);
        }
        /// <summary>
        /// 计算
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void calc_Click(object a, EventArgs b)
        {
            // With no data loaded, the user gets a message box and nothing is calculated.
            if (CurrentData == null)
            {
                MessageBox.Show("当前没有数据请先选择数据!");
                return;
            }
            // The calculation logs into the current reporter, which only the ribbon's commands
            // started: the window's own button starts one as they do.
            VerClass.CurrentSelection = new App.Logging.Reporting.LogReporter();
            try
            {
                // Any exception is caught, reported with a generic message, and then ignored.
                BeamCalc.RecalculateRoofFoldBeam(CurrentData);
            }
            catch (Exception)
            {
                MessageBox.Show("计算中可能钢筋配置错误!");
            }
            // The canvas reloads the entities even when the calculation failed, so it still shows
            // what the editor holds.
            snowDraw.LoadEntityS(CurrentData.editor.GetEntities());
            //加载实体
            snowDraw.ShowAll();
        }
        /// <summary>
        /// 绘制折梁
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void but_huizhiliang_Click(object a, EventArgs b)
        {
            // Sends the named fold-beam drawing command to the canvas. No RebarCommands value is
            // set first.
            snowDraw.Command("绘制折梁");
        }
        /// <summary>
        /// 绘制阴影
        /// </summary>
        /// <returns></returns>
        private void CreatShade()
        {
            // Tag holds each item's position in its drop-down. Shed_Paint and start_Paint choose
            // their picture by that number, and the click handlers pass it on. Reordering the
            // items in InitializeComponent therefore changes what each one draws and sends.
            for (int i = 0; i < this.but_shade.DropDownItems.Count; i++)
            {
                but_shade.DropDownItems[i].Paint += new PaintEventHandler(Shed_Paint);
                but_shade.DropDownItems[i].Tag = i;
            }
            for (int i = 0; i < this.but_jyfs.DropDownItems.Count; i++)
            {
                but_jyfs.DropDownItems[i].Paint += new PaintEventHandler(start_Paint);
                but_jyfs.DropDownItems[i].Tag = i;
            }
        }
        /// <summary>
        /// 绘制图片
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void Shed_Paint(object a, PaintEventArgs b)
        {
            // Each of the 16 shade items has no text and is painted by hand. Its content area is
            // filled white, then red lines are drawn at fixed pixel offsets chosen for the 68 by
            // 22 item size.
            System.Drawing.Rectangle rect = ((ToolStripItem)a).ContentRectangle;
            b.Graphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.White), rect);
            System.Drawing.Point[] pts = null;
            System.Drawing.Pen p = new System.Drawing.Pen(System.Drawing.Color.Red, 2);
            // The Tag set in CreatShade picks the case. A Tag outside 0 to 15 draws only the white
            // background.
            switch ((int)((ToolStripItem)a).Tag)
            {
                case 0:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(5,10),
                        new System.Drawing.Point(59,10)}; b.Graphics.DrawLines(p, pts);
                    break;
                case 1:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(5,5),
                        new System.Drawing.Point(57,5),
                        new System.Drawing.Point(57,18)}; b.Graphics.DrawLines(p, pts);
                    break;
                case 2:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(5,5),
                        new System.Drawing.Point(45,5),
                        new System.Drawing.Point(57,18)}; b.Graphics.DrawLines(p, pts);
                    break;
                case 3:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(5,5),
                        new System.Drawing.Point(40,5),
                        new System.Drawing.Point(50,18),
                        new System.Drawing.Point(57,18)}; b.Graphics.DrawLines(p, pts);
                    break;
                case 4:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(5,5),
                        new System.Drawing.Point(57,5),
                        new System.Drawing.Point(57,18),
                        new System.Drawing.Point(45,18)}; b.Graphics.DrawLines(p, pts);
                    break;
                case 5:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(5,5),
                        new System.Drawing.Point(45,5),
                        new System.Drawing.Point(45,18),
                        new System.Drawing.Point(57,18)}; b.Graphics.DrawLines(p, pts);
                    break;
                case 6:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(5,5),
                        new System.Drawing.Point(57,5),
                        new System.Drawing.Point(57,18),
                        new System.Drawing.Point(45,18),
                        new System.Drawing.Point(45,8)}; b.Graphics.DrawLines(p, pts);
                    break;
                case 7:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(5,5),
                        new System.Drawing.Point(57,5),
                        new System.Drawing.Point(57,18),
                        new System.Drawing.Point(45,18),
                        new System.Drawing.Point(45,8),
                        new System.Drawing.Point(35,8)}; b.Graphics.DrawLines(p, pts);
                    break;
                case 8:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(5,5),
                        new System.Drawing.Point(57,5),
                        new System.Drawing.Point(57,18),
                        new System.Drawing.Point(47,18),
                        new System.Drawing.Point(40,8),
                        new System.Drawing.Point(30,8)}; b.Graphics.DrawLines(p, pts);
                    break;
                case 9:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(25,15),
                        new System.Drawing.Point(57,15),
                        new System.Drawing.Point(57,10),
                        new System.Drawing.Point(45,5)}; b.Graphics.DrawString("加腋", new System.Drawing.Font("宋体", 9), System.Drawing.Brushes.Black, new System.Drawing.PointF(2, 6)); b.Graphics.DrawLines(p, pts);
                    break;
                case 10:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(25,15),
                        new System.Drawing.Point(57,15),
                        new System.Drawing.Point(57,10),
                        new System.Drawing.Point(45,10)}; b.Graphics.DrawString("加腋", new System.Drawing.Font("Arial", 9), System.Drawing.Brushes.Black, new System.Drawing.PointF(2, 6)); b.Graphics.DrawLines(p, pts);
                    break;
                case 11:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(5,10),
                        new System.Drawing.Point(59,10)}; b.Graphics.DrawLines(p, pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(40,10),
                        new System.Drawing.Point(59,10)}; b.Graphics.DrawLines(new System.Drawing.Pen(System.Drawing.Color.Red, 7), pts);
                    break;
                case 12:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(5,10),
                        new System.Drawing.Point(59,10)}; b.Graphics.DrawLines(p, pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(40,10),
                        new System.Drawing.Point(59,10)}; b.Graphics.DrawLines(new System.Drawing.Pen(System.Drawing.Color.Red, 7), pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(59,2),
                        new System.Drawing.Point(40,17)}; b.Graphics.DrawLines(p, pts);
                    break;
                case 13:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(5,10),
                        new System.Drawing.Point(59,10)}; b.Graphics.DrawLines(p, pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(58,2),
                        new System.Drawing.Point(58,17)}; b.Graphics.DrawLines(p, pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(49,2),
                        new System.Drawing.Point(49,17)}; b.Graphics.DrawLines(p, pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(40,2),
                        new System.Drawing.Point(40,17)}; b.Graphics.DrawLines(p, pts);
                    break;
                case 14:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(5,10),
                        new System.Drawing.Point(59,10)}; b.Graphics.DrawLines(p, pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(58,2),
                        new System.Drawing.Point(48,17)}; b.Graphics.DrawLines(p, pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(49,2),
                        new System.Drawing.Point(39,17)}; b.Graphics.DrawLines(p, pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(40,2),
                        new System.Drawing.Point(30,17)}; b.Graphics.DrawLines(p, pts);
                    break;
                case 15:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(5,10),
                        new System.Drawing.Point(59,10)}; b.Graphics.DrawLines(p, pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(58,2),
                        new System.Drawing.Point(58,17)}; b.Graphics.DrawLines(p, pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(56,5),
                        new System.Drawing.Point(56,14)}; b.Graphics.DrawLines(p, pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(54,5),
                        new System.Drawing.Point(54,14)}; b.Graphics.DrawLines(p, pts);
                    break;
            }
        }
        /// <summary>
        /// 阴影线样式
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void shade_ItemClicked(object a, ToolStripItemClickedEventArgs b)
        {
            // The item's index is stored before the command is sent, so it is in place when the
            // canvas runs the command.
            RebarCommands.ActiveSizeIndex = ((int)b.ClickedItem.Tag);
            snowDraw.Command(RebarCommands.ApplyRebarSizeLabel, true);
        }
        /// <summary>
        /// 阴影
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void start_Paint(object a, PaintEventArgs b)
        {
            // Paints the eight drawing-mode items the same way as Shed_Paint, but in blue. Each
            // case except 0 and 7 draws blue lines plus a gray label at the left.
            System.Drawing.Rectangle rect = ((ToolStripItem)a).ContentRectangle;
            b.Graphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.White), rect);
            System.Drawing.Point[] pts = null;
            System.Drawing.Font font = new System.Drawing.Font("宋体", 9);
            System.Drawing.Pen p = new System.Drawing.Pen(System.Drawing.Color.Blue, 2);
            switch ((int)((ToolStripItem)a).Tag)
            {
                case 0:
                    // Case 0 shows only the text 开始 and draws no lines.
                    b.Graphics.DrawString("开始", font, System.Drawing.Brushes.Black, new System.Drawing.PointF(10, 6)); break;
                case 1:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(15,12),
                        new System.Drawing.Point(28,12),
                        new System.Drawing.Point(31,10),
                        new System.Drawing.Point(49,10)}; b.Graphics.DrawLines(p, pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(65,12),
                        new System.Drawing.Point(52,12),
                        new System.Drawing.Point(49,14),
                        new System.Drawing.Point(30,14)}; b.Graphics.DrawLines(p, pts);
                    b.Graphics.DrawString("一字型", font, System.Drawing.Brushes.Gray, new System.Drawing.PointF(1, 6));
                    break;
                case 2:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(35,12),
                        new System.Drawing.Point(37,8),
                        new System.Drawing.Point(39,6),
                        new System.Drawing.Point(41,6),
                        new System.Drawing.Point(43,8),
                        new System.Drawing.Point(45,12),
                        new System.Drawing.Point(43,16),
                        new System.Drawing.Point(41,18),
                        new System.Drawing.Point(39,18),
                        new System.Drawing.Point(37,16),
                        new System.Drawing.Point(35,12)}; b.Graphics.DrawLines(p, pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(15,12),
                        new System.Drawing.Point(35,12)}; b.Graphics.DrawLines(p, pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(45,12),
                        new System.Drawing.Point(65,12)}; b.Graphics.DrawLines(p, pts);
                    b.Graphics.DrawString("集中标注", font, System.Drawing.Brushes.Gray, new System.Drawing.PointF(1, 6));
                    break;
                case 3:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(15,12),
                        new System.Drawing.Point(65,12)}; b.Graphics.DrawLines(p, pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(35,12),
                        new System.Drawing.Point(50,12)}; b.Graphics.DrawLines(new System.Drawing.Pen(System.Drawing.Color.Blue, 10), pts);
                    b.Graphics.DrawString("原位标注", font, System.Drawing.Brushes.Gray, new System.Drawing.PointF(1, 6));
                    break;
                case 4:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(15,12),
                        new System.Drawing.Point(65,12)}; b.Graphics.DrawLines(p, pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(35,12),
                        new System.Drawing.Point(50,12)}; b.Graphics.DrawLines(new System.Drawing.Pen(System.Drawing.Color.Blue, 10), pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(33,20),
                        new System.Drawing.Point(52,4)}; b.Graphics.DrawLines(p, pts);
                    b.Graphics.DrawString("继承标注", font, System.Drawing.Brushes.Gray, new System.Drawing.PointF(1, 6));
                    break;
                case 5:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(15,12),
                        new System.Drawing.Point(30,12),
                        new System.Drawing.Point(50,15)}; b.Graphics.DrawLines(p, pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(65,12),
                        new System.Drawing.Point(50,12),
                        new System.Drawing.Point(31,9)}; b.Graphics.DrawLines(p, pts);
                    b.Graphics.DrawString("竖向加腋", font, System.Drawing.Brushes.Gray, new System.Drawing.PointF(1, 6));
                    break;
                case 6:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(15,12),
                        new System.Drawing.Point(30,12),
                        new System.Drawing.Point(50,15)}; b.Graphics.DrawLines(p, pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(65,12),
                        new System.Drawing.Point(50,12),
                        new System.Drawing.Point(31,9)}; b.Graphics.DrawLines(p, pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(30,10),
                        new System.Drawing.Point(49,13)}; b.Graphics.DrawLines(new System.Drawing.Pen(System.Drawing.Color.Yellow, 2), pts);
                    b.Graphics.DrawString("横向加腋", font, System.Drawing.Brushes.Gray, new System.Drawing.PointF(1, 6));
                    break;
                case 7:
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(20,5),
                        new System.Drawing.Point(55,18)}; b.Graphics.DrawLines(new System.Drawing.Pen(System.Drawing.Color.Red, 2), pts);
                    pts = new System.Drawing.Point[]{
                        new System.Drawing.Point(20,18),
                        new System.Drawing.Point(55,5)}; b.Graphics.DrawLines(new System.Drawing.Pen(System.Drawing.Color.Red, 2), pts);
                    b.Graphics.DrawString("局部更新", font, System.Drawing.Brushes.Gray, new System.Drawing.PointF(1, 6));
                    break;
            }
        }
        /// <summary>
        /// 加腋方式修改
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void but_jyfs_Item_Clicked(object a, ToolStripItemClickedEventArgs b)
        {
            // As with the shade menu, the clicked item's Tag (0 to 7) is stored before the command
            // is sent.
            RebarCommands.Mode = ((int)b.ClickedItem.Tag);
            snowDraw.Command(RebarCommands.CycleJointType, true);
        }
        /// <summary>
        /// 输出钢筋数据
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void InvisibleBtn_Click(object a, EventArgs b)
        {
            // Same guard and call as OutBook, but with a null book instead of a caller's book.
            if (CurrentData == null) return;
            if (CurrentData.editor == null) return;
            if (CurrentData.editor.GetEntities().Count(d => d is RooRingJinView || d is RooGangJinView) == 0) return;
            CurrentData.editor.BuildRooBook(null);
        }
        /// <summary>
        /// 单切
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void DanQie_Click(object a, EventArgs b)
        {
            // DanQie, ShuangQie and SanQie each send one RebarCommands command to the canvas and
            // set nothing beforehand.
            snowDraw.Command(RebarCommands.MergeRebarGroups, true);
        }
        /// <summary>
        /// 双切
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void ShuangQie_Click(object a, EventArgs b)
        {
            snowDraw.Command(RebarCommands.SplitRebarGroup, true);
        }
        /// <summary>
        /// 三切
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void SanQie_Click(object a, EventArgs b)
        {
            snowDraw.Command(RebarCommands.ExtendRebarGroup, true);
        }
        /// <summary>
        /// 复制钢筋信息
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void but_copyGangJin_Click(object a, EventArgs b)
        {
            // This is the only button that calls a RebarCommands method directly instead of
            // sending a command. It passes the shared data, which may be null, along with the
            // canvas.
            RebarCommands.ShowRebarSummary(CurrentData, snowDraw);
        }
        /// <summary>
        /// 查看修改钢筋信息
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void but_look_Click(object a, EventArgs b)
        {
            snowDraw.Command(RebarCommands.DrawPolylinePath, true);
        }
        /// <summary>
        /// 空操作命令
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void but_reset_Click(object a, EventArgs b)
        {
            // Sends RebarCommands.DoNothing to the canvas.
            snowDraw.Command(RebarCommands.DoNothing, true);
        }
        /// <summary>
        /// 修改标高
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void but_biaogao_Click(object a, EventArgs b)
        {
            snowDraw.Command(RebarCommands.AdjustHookLength, true);
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void GarvoriaFrom_FormClosed(object a, FormClosedEventArgs b)
        {
            // Clearing the shared data makes OutBook and the other guarded handlers return early
            // until AddEntity runs again.
            CurrentData = null;
            VerClass.ToggleFormShow(this, false);
        }
        /// <summary>
        /// 遥筋通常
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void but_yaojin_Click(object a, EventArgs b)
        {
            // Flips a global setting rather than data on this form, so other windows that read the
            // same flag see the change too.
            GeometryHelpers.Setup.Main_YaoJinTongChang = !GeometryHelpers.Setup.Main_YaoJinTongChang;
            GarvoriaFrom.SetButtonState(but_yaojin, GeometryHelpers.Setup.Main_YaoJinTongChang, true);
        }
        /// <summary>
        /// 地筋通常
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void but_dijin_Click(object a, EventArgs b)
        {
            GeometryHelpers.Setup.Main_DiJinTongChang = !GeometryHelpers.Setup.Main_DiJinTongChang;
            GarvoriaFrom.SetButtonState(but_dijin, GeometryHelpers.Setup.Main_DiJinTongChang, true);
        }
        /// <summary>
        /// 剖图
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void but_poutu_Click(object a, EventArgs b)
        {
            GeometryHelpers.Setup.IsPoKouEnabled = !GeometryHelpers.Setup.IsPoKouEnabled;
            GarvoriaFrom.SetButtonState(but_poutu, GeometryHelpers.Setup.IsPoKouEnabled, true);
        }
        /// <summary>
        /// 获取焦点时
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void GotFocused(object a, EventArgs b)
        {
            // Runs on the form's Enter event and reloads the three toggle buttons from the global
            // settings, which other code can change while this window is not active.
            UpdateToggleStates();
        }
        /// <summary>
        /// 单独折梁转换过去
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void ConvertFromRooGarvoria_Click(object a, EventArgs b)
        {
            // This handler is the one wired to the 计算配筋 toolbar button in InitializeComponent.
            if (CurrentData == null)
            {
                MessageBox.Show("当前没有数据请先选择数据!");
                return;
            }
            if (CurrentData.IsLocked())
            {
                // While the data is locked, nothing is cloned and the current selection is
                // cleared.
                MessageBox.Show("屋面梁显示过程中不允许转化\n请将屋面梁隐藏后再试!");
                VerClass.CurrentSelection = null;
            }
            else
            {
                // A clone, not CurrentData itself, goes to the beam form. The original is passed
                // alongside it as the third argument. This window is closed afterwards through
                // VerClass.RoofBeamFormWindow.
                RooGarvoria RL = CurrentData.Clone();
                VerClass.OpenBeamForm(RL, 0, CurrentData);
                VerClass.RoofBeamFormWindow.Close();
            }
        }

        /// <summary>
        /// 是否允许悬浮窗使用
        /// </summary>
        public bool IsFloatingMode
        {
            // True only while the button's text is exactly 固定. SetGuDing sets that text from
            // GetOrientationName, so this reflects FormShowModel.
            get { return but_gudin.Text == "固定"; }
        }
        /// <summary>
        /// 设置固定按钮
        /// </summary>
        public void SetGuDing()
        {
            // Icon, text and the note button's visibility all come from FormShowModel. The note
            // button is hidden in landscape mode and shown otherwise.
            but_gudin.Image = GeometryHelpers.Setup.FormShowModel.GetIconImage();
            but_gudin.Text = GeometryHelpers.Setup.FormShowModel.GetOrientationName();
            noteToolButton.Visible = !GeometryHelpers.Setup.FormShowModel.IsLandscape;
        }
        /// <summary>
        /// 用于悬浮窗体使用
        /// </summary>
        public SnowDraw XuanFuName
        {
            get { return snowDraw; }
        }
        /// <summary>
        /// 固定
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void but_gudin_Click(object a, EventArgs b)
        {
            // Hands this form to VerClass.ReopenEditForm with the value 2. The form does not
            // change any setting itself.
            VerClass.ReopenEditForm(2, this);
        }
        /// <summary>
        /// 锁定构件
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void lockToolButton_Click(object a, EventArgs b)
        {
            // Locking is done by GarvoriaFrom on the shared data. This form only passes in its
            // button and CurrentData.
            GarvoriaFrom.LockFun(lockToolButton, CurrentData);
        }
        /// <summary>
        /// 查看差筋信息
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void noteToolButton_Click(object a, EventArgs b)
        {
            // The one command here taken from BeamRebarCommands rather than RebarCommands.
            snowDraw.Command(BeamRebarCommands.InsertNoteText, true);
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components is null unless a designer container was created, so the check keeps
            // Dispose from failing on forms without one.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// 初始化窗体控件
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GarvoriaRooForm));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.but_shade = new System.Windows.Forms.ToolStripDropDownButton();
            this.shadeItem0 = new System.Windows.Forms.ToolStripMenuItem();
            this.shadeItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.shadeItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.shadeItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.shadeItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.shadeItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.shadeItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.shadeItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.shadeItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.shadeItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.shadeItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.shadeItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.shadeItem12 = new System.Windows.Forms.ToolStripMenuItem();
            this.shadeItem13 = new System.Windows.Forms.ToolStripMenuItem();
            this.shadeItem14 = new System.Windows.Forms.ToolStripMenuItem();
            this.shadeItem15 = new System.Windows.Forms.ToolStripMenuItem();
            this.but_jyfs = new System.Windows.Forms.ToolStripDropDownButton();
            this.jyfsItem0 = new System.Windows.Forms.ToolStripMenuItem();
            this.jyfsItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.jyfsItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.jyfsItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.jyfsItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.jyfsItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.jyfsItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.jyfsItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.but_copyGangJin = new System.Windows.Forms.ToolStripButton();
            this.but_gudin = new System.Windows.Forms.ToolStripButton();
            this.lockToolButton = new System.Windows.Forms.ToolStripButton();
            this.toolSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.but_yaojin = new System.Windows.Forms.ToolStripButton();
            this.but_dijin = new System.Windows.Forms.ToolStripButton();
            this.but_poutu = new System.Windows.Forms.ToolStripButton();
            this.DanQie = new System.Windows.Forms.ToolStripButton();
            this.ShuangQie = new System.Windows.Forms.ToolStripButton();
            this.SanQie = new System.Windows.Forms.ToolStripButton();
            this.but_biaogao = new System.Windows.Forms.ToolStripButton();
            this.but_look = new System.Windows.Forms.ToolStripButton();
            this.but_huizhiliang = new System.Windows.Forms.ToolStripButton();
            this.button_jisuan = new System.Windows.Forms.ToolStripButton();
            this.noteToolButton = new System.Windows.Forms.ToolStripButton();
            this.snowDraw = new Snow.SnowDraw();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.but_jyfs,
            this.but_shade,
            this.toolSeparator,
            this.DanQie,
            this.ShuangQie,
            this.SanQie,
            this.but_biaogao,
            this.but_look,
            this.but_huizhiliang,
            this.but_copyGangJin,
            this.button_jisuan,
            this.noteToolButton,
            this.but_gudin,
            this.lockToolButton,
            this.toolSeparator2,
            this.but_poutu,
            this.but_yaojin,
            this.but_dijin});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(1288, 40);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "屋面梁";
            // 
            // but_shade
            // 
            this.but_shade.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.but_shade.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.shadeItem0,
            this.shadeItem1,
            this.shadeItem2,
            this.shadeItem3,
            this.shadeItem4,
            this.shadeItem5,
            this.shadeItem6,
            this.shadeItem7,
            this.shadeItem8,
            this.shadeItem9,
            this.shadeItem10,
            this.shadeItem11,
            this.shadeItem12,
            this.shadeItem13,
            this.shadeItem14,
            this.shadeItem15});
            this.but_shade.Image = ((System.Drawing.Image)(resources.GetObject("UVAF3iTvt2.Image")));
            this.but_shade.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.but_shade.Name = "UVAF3iTvt2";
            this.but_shade.Size = new System.Drawing.Size(69, 37);
            this.but_shade.Text = "阴影类型";
            this.but_shade.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.shade_ItemClicked);
            // 
            // shadeItem0
            // 
            this.shadeItem0.Name = "OYYFyGWNET";
            this.shadeItem0.Size = new System.Drawing.Size(68, 22);
            // 
            // shadeItem1
            // 
            this.shadeItem1.Name = "fh5Fpah1vt";
            this.shadeItem1.Size = new System.Drawing.Size(68, 22);
            // 
            // shadeItem2
            // 
            this.shadeItem2.Name = "WEoFqTGssS";
            this.shadeItem2.Size = new System.Drawing.Size(68, 22);
            // 
            // shadeItem3
            // 
            this.shadeItem3.Name = "gyAFB9LLrM";
            this.shadeItem3.Size = new System.Drawing.Size(68, 22);
            // 
            // shadeItem4
            // 
            this.shadeItem4.Name = "a2FFM2fvND";
            this.shadeItem4.Size = new System.Drawing.Size(68, 22);
            // 
            // shadeItem5
            // 
            this.shadeItem5.Name = "lpRFV4xrnP";
            this.shadeItem5.Size = new System.Drawing.Size(68, 22);
            // 
            // shadeItem6
            // 
            this.shadeItem6.Name = "OHhFthpg0a";
            this.shadeItem6.Size = new System.Drawing.Size(68, 22);
            // 
            // shadeItem7
            // 
            this.shadeItem7.Name = "L75FnP0u4W";
            this.shadeItem7.Size = new System.Drawing.Size(68, 22);
            // 
            // shadeItem8
            // 
            this.shadeItem8.Name = "PspFLnOjdk";
            this.shadeItem8.Size = new System.Drawing.Size(68, 22);
            // 
            // shadeItem9
            // 
            this.shadeItem9.Name = "Rc4F671w9R";
            this.shadeItem9.Size = new System.Drawing.Size(68, 22);
            // 
            // shadeItem10
            // 
            this.shadeItem10.Name = "AwYFH52lC6";
            this.shadeItem10.Size = new System.Drawing.Size(68, 22);
            // 
            // shadeItem11
            // 
            this.shadeItem11.Name = "LVxFNUugfW";
            this.shadeItem11.Size = new System.Drawing.Size(68, 22);
            // 
            // shadeItem12
            // 
            this.shadeItem12.Name = "ED6FU2Y5hk";
            this.shadeItem12.Size = new System.Drawing.Size(68, 22);
            // 
            // shadeItem13
            // 
            this.shadeItem13.Name = "GIZFxlVJ8Q";
            this.shadeItem13.Size = new System.Drawing.Size(68, 22);
            // 
            // shadeItem14
            // 
            this.shadeItem14.Name = "tfjFANV9Te";
            this.shadeItem14.Size = new System.Drawing.Size(68, 22);
            // 
            // shadeItem15
            // 
            this.shadeItem15.Name = "BZlwKKHPUB";
            this.shadeItem15.Size = new System.Drawing.Size(68, 22);
            // 
            // but_jyfs
            // 
            this.but_jyfs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.but_jyfs.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.jyfsItem0,
            this.jyfsItem1,
            this.jyfsItem2,
            this.jyfsItem3,
            this.jyfsItem4,
            this.jyfsItem5,
            this.jyfsItem6,
            this.jyfsItem7});
            this.but_jyfs.Image = ((System.Drawing.Image)(resources.GetObject("V6MFgVevM3.Image")));
            this.but_jyfs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.but_jyfs.Name = "V6MFgVevM3";
            this.but_jyfs.Size = new System.Drawing.Size(69, 37);
            this.but_jyfs.Text = "绘制方式";
            this.but_jyfs.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.but_jyfs_Item_Clicked);
            // 
            // jyfsItem0
            // 
            this.jyfsItem0.Name = "QHZFQBvsIB";
            this.jyfsItem0.Size = new System.Drawing.Size(68, 22);
            // 
            // jyfsItem1
            // 
            this.jyfsItem1.Name = "lPjFWAEhym";
            this.jyfsItem1.Size = new System.Drawing.Size(68, 22);
            // 
            // jyfsItem2
            // 
            this.jyfsItem2.Name = "QAjFCnUOhr";
            this.jyfsItem2.Size = new System.Drawing.Size(68, 22);
            // 
            // jyfsItem3
            // 
            this.jyfsItem3.Name = "PAuFRdBsXO";
            this.jyfsItem3.Size = new System.Drawing.Size(68, 22);
            // 
            // jyfsItem4
            // 
            this.jyfsItem4.Name = "xf0FiPk7qg";
            this.jyfsItem4.Size = new System.Drawing.Size(68, 22);
            // 
            // jyfsItem5
            // 
            this.jyfsItem5.Name = "wTOFE7slSI";
            this.jyfsItem5.Size = new System.Drawing.Size(68, 22);
            // 
            // jyfsItem6
            // 
            this.jyfsItem6.Name = "TE0FhwCCiG";
            this.jyfsItem6.Size = new System.Drawing.Size(68, 22);
            // 
            // jyfsItem7
            // 
            this.jyfsItem7.Name = "AVvF7eqSjw";
            this.jyfsItem7.Size = new System.Drawing.Size(68, 22);
            // 
            // toolSeparator
            // 
            this.toolSeparator.Name = "i1HF2aCZtH";
            this.toolSeparator.Size = new System.Drawing.Size(6, 40);
            // 
            // but_copyGangJin
            // 
            this.but_copyGangJin.Image = global::UtilityBeam.Properties.Resources.PlaceRebar;
            this.but_copyGangJin.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.but_copyGangJin.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.but_copyGangJin.Name = "tLXF9V9gM8";
            this.but_copyGangJin.Size = new System.Drawing.Size(60, 37);
            this.but_copyGangJin.Text = "布置钢筋";
            this.but_copyGangJin.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.but_copyGangJin.Click += new System.EventHandler(this.but_copyGangJin_Click);
            // 
            // but_gudin
            // 
            this.but_gudin.Image = global::UtilityBeam.Properties.Resources.Pin;
            this.but_gudin.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.but_gudin.Name = "VB8wmcpdTM";
            this.but_gudin.Size = new System.Drawing.Size(36, 37);
            this.but_gudin.Text = "构件钉住";
            this.but_gudin.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.but_gudin.Click += new System.EventHandler(this.but_gudin_Click);
            // 
            // lockToolButton
            // 
            this.lockToolButton.Image = global::UtilityBeam.Properties.Resources.Unlocked;
            this.lockToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.lockToolButton.Name = "AtFwSE9SrE";
            this.lockToolButton.Size = new System.Drawing.Size(36, 37);
            this.lockToolButton.Text = "未锁定";
            this.lockToolButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.lockToolButton.ToolTipText = "锁定构件";
            this.lockToolButton.Click += new System.EventHandler(this.lockToolButton_Click);
            // 
            // toolSeparator2
            // 
            this.toolSeparator2.Name = "xrrFzwRF89";
            this.toolSeparator2.Size = new System.Drawing.Size(6, 40);
            // 
            // but_yaojin
            // 
            this.but_yaojin.Image = global::UtilityBeam.Properties.Resources.Toggle;
            this.but_yaojin.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.but_yaojin.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.but_yaojin.Name = "pRYwXXodeT";
            this.but_yaojin.Size = new System.Drawing.Size(60, 37);
            this.but_yaojin.Text = "遥筋通常";
            this.but_yaojin.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.but_yaojin.ToolTipText = "遥筋通常显示";
            this.but_yaojin.Click += new System.EventHandler(this.but_yaojin_Click);
            // 
            // but_dijin
            // 
            this.but_dijin.Image = global::UtilityBeam.Properties.Resources.Toggle;
            this.but_dijin.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.but_dijin.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.but_dijin.Name = "iQEw4EeMWw";
            this.but_dijin.Size = new System.Drawing.Size(60, 37);
            this.but_dijin.Text = "地筋通常";
            this.but_dijin.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.but_dijin.ToolTipText = "地筋通常显示";
            this.but_dijin.Click += new System.EventHandler(this.but_dijin_Click);
            // 
            // but_poutu
            // 
            this.but_poutu.Image = global::UtilityBeam.Properties.Resources.Toggle;
            this.but_poutu.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.but_poutu.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.but_poutu.Name = "FZRwkXu3It";
            this.but_poutu.Size = new System.Drawing.Size(36, 37);
            this.but_poutu.Text = "剖图";
            this.but_poutu.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.but_poutu.ToolTipText = "剖图显示";
            this.but_poutu.Click += new System.EventHandler(this.but_poutu_Click);
            // 
            // DanQie
            // 
            this.DanQie.Image = global::UtilityBeam.Properties.Resources.SingleCut;
            this.DanQie.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.DanQie.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DanQie.Name = "rKtFDoAyeH";
            this.DanQie.Size = new System.Drawing.Size(36, 37);
            this.DanQie.Text = "单切";
            this.DanQie.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.DanQie.Click += new System.EventHandler(this.DanQie_Click);
            // 
            // ShuangQie
            // 
            this.ShuangQie.Image = global::UtilityBeam.Properties.Resources.DoubleCut;
            this.ShuangQie.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ShuangQie.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ShuangQie.Name = "PJpFjXOxGi";
            this.ShuangQie.Size = new System.Drawing.Size(36, 37);
            this.ShuangQie.Text = "双切";
            this.ShuangQie.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ShuangQie.Click += new System.EventHandler(this.ShuangQie_Click);
            // 
            // SanQie
            // 
            this.SanQie.Image = global::UtilityBeam.Properties.Resources.TripleCut;
            this.SanQie.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.SanQie.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SanQie.Name = "DCOFl3bWOR";
            this.SanQie.Size = new System.Drawing.Size(36, 37);
            this.SanQie.Text = "三切";
            this.SanQie.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.SanQie.Click += new System.EventHandler(this.SanQie_Click);
            // 
            // but_biaogao
            // 
            this.but_biaogao.Image = global::UtilityBeam.Properties.Resources.Elevation;
            this.but_biaogao.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.but_biaogao.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.but_biaogao.Name = "A6mF86a0qm";
            this.but_biaogao.Size = new System.Drawing.Size(36, 37);
            this.but_biaogao.Text = "标高";
            this.but_biaogao.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.but_biaogao.ToolTipText = "修改标高";
            this.but_biaogao.Click += new System.EventHandler(this.but_biaogao_Click);
            // 
            // but_look
            // 
            this.but_look.Image = global::UtilityBeam.Properties.Resources.LocalUpdate;
            this.but_look.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.but_look.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.but_look.Name = "Me1FvF9gqH";
            this.but_look.Size = new System.Drawing.Size(48, 37);
            this.but_look.Text = "局部更新";
            this.but_look.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.but_look.Click += new System.EventHandler(this.but_look_Click);
            // 
            // but_huizhiliang
            // 
            this.but_huizhiliang.Image = global::UtilityBeam.Properties.Resources.DrawBeam;
            this.but_huizhiliang.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.but_huizhiliang.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.but_huizhiliang.Name = "CAAF5TNHvj";
            this.but_huizhiliang.Size = new System.Drawing.Size(36, 37);
            this.but_huizhiliang.Text = "绘制";
            this.but_huizhiliang.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.but_huizhiliang.Click += new System.EventHandler(this.but_huizhiliang_Click);
            // 
            // button_jisuan
            // 
            this.button_jisuan.Image = global::UtilityBeam.Properties.Resources.Calculate;
            this.button_jisuan.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.button_jisuan.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.button_jisuan.Name = "aeXwfQLXT7";
            this.button_jisuan.Size = new System.Drawing.Size(48, 37);
            this.button_jisuan.Text = "计算配筋";
            this.button_jisuan.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.button_jisuan.ToolTipText = "配筋计算";
            this.button_jisuan.Click += new System.EventHandler(this.ConvertFromRooGarvoria_Click);
            // 
            // noteToolButton
            // 
            this.noteToolButton.Image = global::UtilityBeam.Properties.Resources.CheckRebar;
            this.noteToolButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.noteToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.noteToolButton.Name = "eE4wYRFOUj";
            this.noteToolButton.Size = new System.Drawing.Size(36, 37);
            this.noteToolButton.Text = "【查看差筋】";
            this.noteToolButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.noteToolButton.ToolTipText = "【查看差筋】";
            this.noteToolButton.Click += new System.EventHandler(this.noteToolButton_Click);
            // 
            // snowDraw
            // 
            this.snowDraw.Dock = System.Windows.Forms.DockStyle.Fill;
            this.snowDraw.Location = new System.Drawing.Point(0, 40);
            this.snowDraw.Name = "snowDraw";
            this.snowDraw.Size = new System.Drawing.Size(1288, 738);
            this.snowDraw.TabIndex = 1;
            // 
            // GarvoriaRooForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1288, 778);
            this.Controls.Add(this.snowDraw);
            this.Controls.Add(this.toolStrip);
            this.Name = "GarvoriaRooForm";
            this.Text = "屋面折梁";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GarvoriaFrom_FormClosed);
            this.Load += new System.EventHandler(this.form_Load);
            this.Enter += new System.EventHandler(this.GotFocused);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Stays null in this form. InitializeComponent never creates a container, so Dispose skips
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton but_look;
        private System.Windows.Forms.ToolStripButton but_copyGangJin;
        private System.Windows.Forms.ToolStripSeparator toolSeparator;
        private System.Windows.Forms.ToolStripButton but_huizhiliang;
        private System.Windows.Forms.ToolStripButton but_biaogao;
        private System.Windows.Forms.ToolStripButton SanQie;
        private System.Windows.Forms.ToolStripButton ShuangQie;
        private System.Windows.Forms.ToolStripButton DanQie;
        /// <summary>
        /// The drawing canvas that holds every entity. Almost every button sends its work to this
        /// control as a named command.
        /// </summary>
        private Snow.SnowDraw snowDraw;
        /// <summary>
        /// A 16-item drop-down whose order sets the shade index: item n gets Tag n in CreatShade.
        /// </summary>
        private System.Windows.Forms.ToolStripDropDownButton but_shade;
        private System.Windows.Forms.ToolStripMenuItem shadeItem0;
        private System.Windows.Forms.ToolStripMenuItem shadeItem1;
        private System.Windows.Forms.ToolStripMenuItem shadeItem2;
        private System.Windows.Forms.ToolStripMenuItem shadeItem3;
        private System.Windows.Forms.ToolStripMenuItem shadeItem4;
        private System.Windows.Forms.ToolStripMenuItem shadeItem5;
        private System.Windows.Forms.ToolStripMenuItem shadeItem6;
        private System.Windows.Forms.ToolStripMenuItem shadeItem7;
        private System.Windows.Forms.ToolStripMenuItem shadeItem8;
        private System.Windows.Forms.ToolStripMenuItem shadeItem9;
        private System.Windows.Forms.ToolStripMenuItem shadeItem10;
        private System.Windows.Forms.ToolStripMenuItem shadeItem11;
        private System.Windows.Forms.ToolStripMenuItem shadeItem12;
        private System.Windows.Forms.ToolStripMenuItem shadeItem13;
        private System.Windows.Forms.ToolStripMenuItem shadeItem14;
        /// <summary>
        /// A second drop-down with eight items, indexed the same way, that feeds
        /// RebarCommands.Mode.
        /// </summary>
        private System.Windows.Forms.ToolStripDropDownButton but_jyfs;
        private System.Windows.Forms.ToolStripMenuItem jyfsItem0;
        private System.Windows.Forms.ToolStripMenuItem jyfsItem1;
        private System.Windows.Forms.ToolStripMenuItem jyfsItem2;
        private System.Windows.Forms.ToolStripMenuItem jyfsItem3;
        private System.Windows.Forms.ToolStripMenuItem jyfsItem4;
        private System.Windows.Forms.ToolStripMenuItem jyfsItem5;
        private System.Windows.Forms.ToolStripMenuItem jyfsItem6;
        private System.Windows.Forms.ToolStripMenuItem jyfsItem7;
        private System.Windows.Forms.ToolStripSeparator toolSeparator2;
        private System.Windows.Forms.ToolStripButton but_yaojin;
        private System.Windows.Forms.ToolStripButton but_dijin;
        private System.Windows.Forms.ToolStripMenuItem shadeItem15;
        private System.Windows.Forms.ToolStripButton button_jisuan;
        private System.Windows.Forms.ToolStripButton but_poutu;
        private System.Windows.Forms.ToolStripButton but_gudin;
        /// <summary>
        /// Internal so that GarvoriaFrom.LoadLock and LockFun, which take it as an argument, can be
        /// handed it from this assembly.
        /// </summary>
        internal System.Windows.Forms.ToolStripButton lockToolButton;
        /// <summary>
        /// Internal, and made visible or hidden by SetGuDing depending on the orientation from
        /// FormShowModel.
        /// </summary>
        internal System.Windows.Forms.ToolStripButton noteToolButton;
    }
}
