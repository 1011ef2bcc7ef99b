/*
 * Hosts an editor for a horizontal folded beam. It loads the entities of one shared static
 * UtilityViewBase into the SnowDraw canvas snowDraw1, and its toolbar sends rebar editing commands
 * to that canvas. The hook and side drop-downs draw their own small icons, picked by the index
 * stored in each item's Tag. A click on one of those items writes that index into a static field
 * of RebarCommands and then issues a command. Three toggle buttons change global settings on
 * GeometryHelpers.Setup, and RefreshToolStates reads them back on Load and Enter. AddEntity must
 * set CurrentView before the calculate, output and export paths can do anything, and closing the
 * form clears it again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Snow;
using BeamSettings;

namespace UtilityBeam
{
    //水平折梁编辑界面
    public class GarvoriaZheForm : Form, IShow
    {
        /// <summary>
        /// Static, so every instance of this form and the static OutBook share one view. AddEntity
        /// sets it and FormClosed sets it back to null. The handlers check it first and either
        /// return quietly or show a message when it is null.
        /// </summary>
        internal static UtilityViewBase CurrentView;  // 全局变量, 图形梁
        public static UtilityViewBase CalcGarvoria;

        private IContainer components = null;
        private ToolStrip toolStrip1;
        /// <summary>
        /// The visible drawing canvas, docked to fill the form. AddEntity loads the entities into
        /// it, every command button sends its command to it, and both GetSnowDraw and XuanFuName
        /// return it.
        /// </summary>
        private SnowDraw snowDraw1;
        private ToolStripButton toolButtonAlign;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolButtonClearPaint;
        private ToolStripButton toolButtonSplit;
        private ToolStripButton toolButtonMerge;
        private ToolStripDropDownButton dropDownHook;
        private ToolStripMenuItem hookItem0;
        private ToolStripMenuItem hookItem1;
        private ToolStripMenuItem hookItem2;
        private ToolStripMenuItem hookItem3;
        private ToolStripMenuItem hookItem4;
        private ToolStripMenuItem hookItem5;
        private ToolStripMenuItem hookItem6;
        private ToolStripMenuItem hookItem7;
        private ToolStripMenuItem hookItem8;
        private ToolStripMenuItem hookItem9;
        private ToolStripMenuItem hookItem10;
        private ToolStripMenuItem hookItem11;
        private ToolStripMenuItem hookItem12;
        private ToolStripMenuItem hookItem13;
        private ToolStripMenuItem hookItem14;
        private ToolStripDropDownButton dropDownSide;
        private ToolStripMenuItem sideItem0;
        private ToolStripMenuItem sideItem1;
        private ToolStripMenuItem sideItem2;
        private ToolStripMenuItem sideItem3;
        private ToolStripMenuItem sideItem4;
        private ToolStripMenuItem sideItem5;
        private ToolStripMenuItem sideItem6;
        private ToolStripMenuItem sideItem7;
        private ToolStripButton toolButtonLayout;
        private ToolStripButton toolButtonBuChang;
        private ToolStripButton toolButtonCopy;
        private ToolStripButton toolButtonResult;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolButtonYaoJin;
        private ToolStripButton toolButtonDiJin;
        private ToolStripMenuItem hookItem15;
        private SnowDraw snowDraw2;
        private ToolStripButton toolButtonShowMode;
        /// <summary>
        /// Internal so GarvoriaFrom.LoadLock and GarvoriaFrom.LockFun, which take this button, can
        /// be called with it from here. Those two calls are what set its state.
        /// </summary>
        internal ToolStripButton toolButtonLock;
        /// <summary>
        /// SetGuDing controls whether this button is visible: it shows only when
        /// FormShowModel.IsLandscape is false.
        /// </summary>
        internal ToolStripButton toolButtonFixedState;

        /// <summary>
        /// Returns the same instance as XuanFuName, so callers that use either property work on one
        /// shared canvas.
        /// </summary>
        public SnowDraw GetSnowDraw => snowDraw1;

        /// <summary>
        /// Forwards directly to snowDraw1, so PushRecord and PopRecord work on the canvas's own
        /// record stack and not on CurrentView.
        /// </summary>
        public void PushRecord()
        {
            snowDraw1.PushRecord();
        }
        /// <summary>
        /// Pairs with PushRecord above; both just delegate, and any rule about balancing the two
        /// calls belongs to SnowDraw.
        /// </summary>
        public void PopRecord()
        {
            snowDraw1.PopRecord();
        }
        /// <summary> 导出计算书 </summary>
        public static void OutBook(Grand.BookOutput book, object es)
        {
            // Three guards in a row: no view, no editor, or no rebar entity of either type means
            // nothing is written to the book. The es argument is not read.
            if (CurrentView == null) return;
            if (CurrentView.editor == null) return;
            // Counts only PingRingJinView and PingGangJinView entities. An editor that holds only
            // ridge segments and pillars therefore reaches a count of 0 and returns before
            // BuildZheBook is called.
            if (CurrentView.editor.GetEntities().Count(F => F is PingRingJinView || F is PingGangJinView) == 0) return;

            CurrentView.editor.BuildZheBook(book);
        }

        /// <summary>
        /// Only builds the controls. The entities arrive later through AddEntity, and the removal
        /// guard and drop-down tags are set up in the Load handler.
        /// </summary>
        public GarvoriaZheForm()
        {
            InitializeComponent();
        }

        /// <summary> 禁止删除折梁梁段、柱及焦点实体 </summary>
        void SnowDraw_RemoveEntity(Entity entity, CancelEventArgs e)
        {
            // The flag is assigned instead of only being set to true. For any other entity type it
            // becomes false, which overwrites a true value left by an earlier subscriber to
            // RemoveEntity.
            e.Cancel = (entity is ZheRidgeView || entity is ZhePillarView) || entity is FocusEntityZ;
        }

        /// <summary>
        /// The order matters here. CurrentView is set first, because GetEditEntitys fills the
        /// editor whose entities are read on the next step. The canvas is then loaded and fitted
        /// with ShowAll. Last, the lock button is synced with the new view.
        /// </summary>
        public void AddEntity( UtilityViewBase garvoriaData)
        {
            // 用的是同一对象
            CurrentView = garvoriaData;
            // Builds the editor's entity list for the horizontal folded beam type.
            // CurrentView.editor is read right after this, so this call has to come before
            // LoadEntityS.
            CurrentView.GetEditEntitys(IGarvoriaType.水平折梁);
            snowDraw1.LoadEntityS(CurrentView.editor.GetEntities());
            snowDraw1.ShowAll();
            
            // Adds a refresh on focus in addition to RefreshOnEnter, which InitializeComponent
            // already wires to the same event.
            this.Enter += GarvoriaZheForm_Enter;
            GarvoriaFrom.LoadLock(toolButtonLock, CurrentView);
        }
        /// <summary>
        /// Runs once the form is loaded. It must run before either drop-down is painted or clicked,
        /// because those handlers unbox each item's Tag as an int, and InitDropDownItems is what
        /// puts the int there.
        /// </summary>
        void GarvoriaZheForm_Load(object sender, EventArgs e)
        {
            // Subscribed here so the delete guard in SnowDraw_RemoveEntity applies to everything
            // the canvas removes from now on.
            snowDraw1.RemoveEntity += SnowDraw_RemoveEntity;
            InitDropDownItems();

            // Registers a dimension style with StartOff 200 under a key read from the string
            // table.
            snowDraw1.DimTypeS.Add(StringResources.StringTable.GetString2(47394), new DimType {StartOff = 200});

            // Syncs the toggle buttons first, then the show-mode button and fixed-state
            // visibility, so the toolbar matches GeometryHelpers.Setup when the form first
            // appears.
            RefreshToolStates();
            SetGuDing();
        }

        /// <summary>
        /// Reads the three global settings and restyles their buttons. It passes false as the third
        /// argument of SetButtonState, while the click handlers pass true. Because it only reads
        /// settings, calling it several times gives the same result.
        /// </summary>
        internal void RefreshToolStates()
        {
            // Three-way mapping of Main_IsBuChang100: 2 gives the first label and 1 the second; 0,
            // or any other value, gives the third. Example: with a value of 1 the button gets the
            // second label, and on the next step its state is on because 1 != 0.
            toolButtonBuChang.Text = GeometryHelpers.Setup.Main_IsBuChang100 == 2 ? StringResources.StringTable.GetString2(47432) : GeometryHelpers.Setup.Main_IsBuChang100 == 1 ? StringResources.StringTable.GetString2(47420) : StringResources.StringTable.GetString2(47410);
            GarvoriaFrom.SetButtonState(toolButtonBuChang, GeometryHelpers.Setup.Main_IsBuChang100 != 0, false);

            GarvoriaFrom.SetButtonState(toolButtonYaoJin, GeometryHelpers.Setup.Main_YaoJinTongChang, false);

            GarvoriaFrom.SetButtonState(toolButtonDiJin, GeometryHelpers.Setup.Main_DiJinTongChang, false);
        }
        /// <summary>
        /// Attached by AddEntity. It does the same work as RefreshOnEnter, so settings changed
        /// elsewhere show up when focus comes back to this form.
        /// </summary>
        void GarvoriaZheForm_Enter(object sender, EventArgs e)
        {
            RefreshToolStates();
        }
        /// <summary>
        /// Wired to the result button. It needs a loaded view that is not locked. When the view is
        /// locked it shows a message and also clears VerClass.CurrentSelection before returning.
        /// </summary>
        void 结果输出ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CurrentView == null)
            {
                MessageBox.Show(StringResources.StringTable.GetString2(47508));
                return;
            }
            if (CurrentView.IsLocked())
            {
                MessageBox.Show(StringResources.StringTable.GetString2(47446));
                VerClass.CurrentSelection = null;
                return;
            }
            // Both the value returned by Clone and the original CurrentView are passed to
            // OpenBeamForm, together with 0.
            var Beam1 = CurrentView.Clone();
            VerClass.OpenBeamForm(Beam1, 0, CurrentView);
            // Closes the window that VerClass.FoldedBeamFormWindow holds. If that is this form,
            // FormClosed nulls CurrentView, so the clone and the OpenBeamForm call must come
            // before this line.
            VerClass.FoldedBeamFormWindow.Close();
        }
        /// <summary>
        /// Runs the horizontal folded-beam recalculation on CurrentView. Any exception is caught
        /// and turned into a message, so a failed calculation does not leave this handler.
        /// </summary>
        void 计算ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CurrentView == null)
            {
                MessageBox.Show(StringResources.StringTable.GetString2(47508));
                return;
            }
            try
            {
                BeamCalc.RecalculateHorizontalFoldBeam(CurrentView);
            }
            catch (Exception)
            {
                MessageBox.Show(StringResources.StringTable.GetString2(47524));
            }
            // Runs after the try block whether or not the recalculation threw. The canvas is
            // reloaded from the editor's current entities and refitted either way.
            snowDraw1.LoadEntityS(CurrentView.editor.GetEntities());
            snowDraw1.ShowAll();
        }
        /// <summary>
        /// Wired to toolButtonCopy. It hands the CopyRebarToPoint delegate to the canvas. Every
        /// delegate command in this form passes true as the second argument.
        /// </summary>
        void MitigateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            snowDraw1.Command(new SnowDraw.CommandVoid(RebarEditing.RebarCommands.CopyRebarToPoint), true);
        }
        /// <summary>
        /// Wired to toolButtonMerge; it starts MergeRebarPair on the canvas.
        /// </summary>
        void setBackgrondColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            snowDraw1.Command(new SnowDraw.CommandVoid(RebarEditing.RebarCommands.MergeRebarPair), true);
        }

        /// <summary>
        /// Wired to toolButtonSplit; it starts SplitRebarAtPoint on the canvas.
        /// </summary>
        void scaleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            snowDraw1.Command(new SnowDraw.CommandVoid(RebarEditing.RebarCommands.SplitRebarAtPoint), true);
        }
        /// <summary>
        /// Wired to toolButtonAlign; it starts AlignRebars from BeamRebarDrafting, not from
        /// RebarEditing.
        /// </summary>
        void setAlignToolStripMenuItem_Click(object sender, EventArgs e)
        {
            snowDraw1.Command(new SnowDraw.CommandVoid(BeamRebarDrafting.BeamRebarCommands.AlignRebars), true);
        }


        void toolStripButton清空计算结果_Click(object sender, EventArgs e)
        {
            if (CurrentView == null) return;
            if (CurrentView.editor == null) return;
            // Uses the same guard as OutBook, then calls BuildZheBook with no book.
            if (CurrentView.editor.GetEntities().Count(F => F is PingRingJinView || F is PingGangJinView) == 0) return;
            CurrentView.editor.BuildZheBook(null);
        }

        /// <summary>
        /// Wired to toolButtonClearPaint. This is the only command in the form sent as a text
        /// command from the string table, through the string overload of Command, and not as a
        /// delegate.
        /// </summary>
        void toolStripButton清空Paint_Click(object sender, EventArgs e)
        {
            snowDraw1.Command(StringResources.StringTable.GetString2(47538));
        }
        /// <summary>
        /// Wired to toolButtonLayout; it starts DrawRebarLayout on the canvas.
        /// </summary>
        void fontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            snowDraw1.Command(new SnowDraw.CommandVoid(BeamRebarDrafting.BeamRebarCommands.DrawRebarLayout), true);
        }

        /// <summary>
        /// Gives each drop-down item its position as its Tag: 0 to 15 for the sixteen hook items
        /// and 0 to 7 for the eight side items. These indices pick the case in the paint handlers
        /// and are the values written to rebarStyle and sideMode when an item is clicked.
        /// </summary>
        void InitDropDownItems()
        {
            // DropDownItems follows the AddRange order in InitializeComponent, so hookItem0 gets
            // Tag 0 and hookItem15 gets Tag 15.
            for (int i = 0; i < dropDownHook.DropDownItems.Count; i++)
            {
                dropDownHook.DropDownItems[i].Paint += new PaintEventHandler(HookItem_Paint);
                dropDownHook.DropDownItems[i].Tag = i;
            }
            for (int i = 0; i < dropDownSide.DropDownItems.Count; i++)
            {
                dropDownSide.DropDownItems[i].Paint += new PaintEventHandler(SideItem_Paint);
                dropDownSide.DropDownItems[i].Tag = i;
            }
        }
        /// <summary>
        /// Draws each hook item's icon from its Tag. It fills the content rectangle white, then
        /// draws red polylines with a 2-pixel pen in item-local pixels inside a 68x22 item. A Tag
        /// with no matching case gets only the white background.
        /// </summary>
        void HookItem_Paint(object sender, PaintEventArgs e)
        {
            var r = ((ToolStripItem)sender).ContentRectangle;
            e.Graphics.FillRectangle(new SolidBrush(Color.White), r);
            Point[] pointList = null;
            Pen p = new Pen(Color.Red, 2);
            // Unboxes Tag as int; this throws if InitDropDownItems has not run yet.
            switch ((int)((ToolStripItem)sender).Tag)
            {
                // A plain straight line across the item.
                case 0:
                    {
                        pointList = new[]
                        {
                            new Point(5, 10),
                            new Point(59, 10)
                        };
                        e.Graphics.DrawLines(p, pointList);
                    }
                    break;
                // Example: the points (5,5), (57,5), (57,18) give a horizontal run of 52 pixels,
                // then a 13-pixel drop at the right end.
                case 1:
                    {
                        pointList = new[]
                        {
                            new Point(5, 5),
                            new Point(57, 5),
                            new Point(57, 18)
                        };
                        e.Graphics.DrawLines(p, pointList);
                    }
                    break;
                case 2:
                    {
                        pointList = new[]
                        {
                            new Point(5, 5),
                            new Point(45, 5),
                            new Point(57, 18)
                        };
                        e.Graphics.DrawLines(p, pointList);
                    }
                    break;
                // Four points: horizontal to x 40, a slant down to (50,18), then flat again to x
                // 57.
                case 3:
                    {
                        pointList = new[]
                        {
                            new Point(5, 5),
                            new Point(40, 5),
                            new Point(50, 18),
                            new Point(57, 18)
                        };
                        e.Graphics.DrawLines(p, pointList);
                    }
                    break;
                case 4:
                    {
                        pointList = new[]
                        {
                            new Point(5, 5),
                            new Point(57, 5),
                            new Point(57, 18),
                            new Point(45, 18)
                        };
                        e.Graphics.DrawLines(p, pointList);
                    }
                    break;
                case 5:
                    {
                        pointList = new[]
                        {
                            new Point(5, 5),
                            new Point(45, 5),
                            new Point(45, 18),
                            new Point(57, 18)
                        };
                        e.Graphics.DrawLines(p, pointList);
                    }
                    break;
                // Case 6 and case 7 extend the right-angle end of case 4 with a return upward to y
                // 8; case 7 adds a further leg left to x 35.
                case 6:
                    {
                        pointList = new[]
                        {
                            new Point(5, 5),
                            new Point(57, 5),
                            new Point(57, 18),
                            new Point(45, 18),
                            new Point(45, 8)
                        };
                        e.Graphics.DrawLines(p, pointList);
                    }
                    break;
                case 7:
                    {
                        pointList = new[]
                        {
                            new Point(5, 5),
                            new Point(57, 5),
                            new Point(57, 18),
                            new Point(45, 18),
                            new Point(45, 8),
                            new Point(35, 8)
                        };
                        e.Graphics.DrawLines(p, pointList);
                    }
                    break;
                case 8:
                    {
                        pointList = new[]
                        {
                            new Point(5, 5),
                            new Point(57, 5),
                            new Point(57, 18),
                            new Point(47, 18),
                            new Point(40, 8),
                            new Point(30, 8)
                        };
                        e.Graphics.DrawLines(p, pointList);
                    }
                    break;
                // Cases 9 and 10 first draw a label from the string table at (2,6) in a size 9
                // font, and then draw the polyline to the right of it, from x 25.
                case 9:
                    {
                        pointList = new[]
                        {
                            new Point(25, 15),
                            new Point(57, 15),
                            new Point(57, 10),
                            new Point(45, 5)
                        };
                        e.Graphics.DrawString(StringResources.StringTable.GetString2(47556), new Font(StringResources.StringTable.GetString2(47566), 9), Brushes.Black, new PointF(2, 6));
                        e.Graphics.DrawLines(p, pointList);
                    }
                    break;
                case 10:
                    {
                        pointList = new[]
                        {
                            new Point(25, 15),
                            new Point(57, 15),
                            new Point(57, 10),
                            new Point(45, 10)
                        };
                        e.Graphics.DrawString(StringResources.StringTable.GetString2(47574), new Font(StringResources.StringTable.GetString2(47584), 9), Brushes.Black, new PointF(2, 6));
                        e.Graphics.DrawLines(p, pointList);
                    }
                    break;
                // A 2-pixel line across the whole item, with a 7-pixel segment laid over its right
                // end from x 40 to 59.
                case 11:
                    {
                        pointList = new[]
                        {
                            new Point(5, 10),
                            new Point(59, 10)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        pointList = new[]
                        {
                            new Point(40, 10),
                            new Point(59, 10)
                        };
                        e.Graphics.DrawLines(new Pen(Color.Red, 7), pointList);
                    }
                    break;
                // Same as case 11, plus one diagonal stroke from (59,2) to (40,17) across the
                // thick segment.
                case 12:
                    {
                        pointList = new[]
                        {
                            new Point(5, 10),
                            new Point(59, 10)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        pointList = new[]
                        {
                            new Point(40, 10),
                            new Point(59, 10)
                        };
                        e.Graphics.DrawLines(new Pen(Color.Red, 7), pointList);
                        pointList = new[]
                        {
                            new Point(59, 2),
                            new Point(40, 17)
                        };
                        e.Graphics.DrawLines(p, pointList);
                    }
                    break;
                // A base line with three vertical ticks at x 40, 49 and 58, each from y 2 to 17.
                case 13:
                    {
                        pointList = new[]
                        {
                            new Point(5, 10),
                            new Point(59, 10)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        pointList = new[]
                        {
                            new Point(58, 2),
                            new Point(58, 17)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        pointList = new[]
                        {
                            new Point(49, 2),
                            new Point(49, 17)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        pointList = new[]
                        {
                            new Point(40, 2),
                            new Point(40, 17)
                        };
                        e.Graphics.DrawLines(p, pointList);
                    }
                    break;
                // Same base line as case 13, but each of the three ticks slants 10 pixels to the
                // left as it goes down.
                case 14:
                    {
                        pointList = new[]
                        {
                            new Point(5, 10),
                            new Point(59, 10)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        pointList = new[]
                        {
                            new Point(58, 2),
                            new Point(48, 17)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        pointList = new[]
                        {
                            new Point(49, 2),
                            new Point(39, 17)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        pointList = new[]
                        {
                            new Point(40, 2),
                            new Point(30, 17)
                        };
                        e.Graphics.DrawLines(p, pointList);
                    }
                    break;
                // One full-height tick at x 58 and two shorter ticks, from y 5 to 14, at x 56 and
                // 54.
                case 15:
                    {
                        pointList = new[]
                        {
                            new Point(5, 10),
                            new Point(59, 10)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        pointList = new[]
                        {
                            new Point(58, 2),
                            new Point(58, 17)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        pointList = new[]
                        {
                            new Point(56, 5),
                            new Point(56, 14)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        pointList = new[]
                        {
                            new Point(54, 5),
                            new Point(54, 14)
                        };
                        e.Graphics.DrawLines(p, pointList);
                    }
                    break;
            }
        }
        /// <summary>
        /// Stores the clicked item's Tag in the static RebarCommands.rebarStyle before issuing
        /// SetRebarHookText. The field is static, so the value stays set after the command and is
        /// shared with everything else that uses RebarCommands.
        /// </summary>
        void HookDropDown_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            RebarEditing.RebarCommands.rebarStyle = (int)e.ClickedItem.Tag;
            snowDraw1.Command(new SnowDraw.CommandVoid(RebarEditing.RebarCommands.SetRebarHookText), true);
        }

        /// <summary>
        /// Draws each side item's icon from its Tag. It uses a blue 2-pixel pen and a size 9 font
        /// named by the string table. Case 0 is only black text. Cases 1 to 7 draw a gray label at
        /// (1,6) and then the shapes, drawn after the label so they cover it where they overlap.
        /// </summary>
        void SideItem_Paint(object sender, PaintEventArgs e)
        {
            var r = ((ToolStripItem)sender).ContentRectangle;
            e.Graphics.FillRectangle(new SolidBrush(Color.White), r);
            Point[] pointList = null;
            Font f = new Font(StringResources.StringTable.GetString2(47592), 9);
            Pen p = new Pen(Color.Blue, 2);
            switch ((int)((ToolStripItem)sender).Tag)
            {
                case 0:
                    {
                        e.Graphics.DrawString(StringResources.StringTable.GetString2(47600), f, Brushes.Black, new PointF(10, 6));
                        break;
                    }
                // Two stepped polylines that overlap between x 30 and 49, one offset up and one
                // offset down.
                case 1:
                    {
                        pointList = new[]
                        {
                            new Point(15, 12),
                            new Point(28, 12),
                            new Point(31, 10),
                            new Point(49, 10)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        pointList = new[]
                        {
                            new Point(65, 12),
                            new Point(52, 12),
                            new Point(49, 14),
                            new Point(30, 14)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        e.Graphics.DrawString(StringResources.StringTable.GetString2(47612), f, Brushes.Gray, new PointF(1, 6));
                        break;
                    }
                // An eleven-point closed loop between x 35 and 45, starting and ending at (35,12),
                // with a straight line leading out from each side of it.
                case 2:
                    {
                        pointList = new[]
                        {
                            new Point(35, 12),
                            new Point(37, 8),
                            new Point(39, 6),
                            new Point(41, 6),
                            new Point(43, 8),
                            new Point(45, 12),

                            new Point(43, 16),
                            new Point(41, 18),
                            new Point(39, 18),
                            new Point(37, 16),
                            new Point(35, 12)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        pointList = new[]
                        {
                            new Point(15, 12),
                            new Point(35, 12)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        pointList = new[]
                        {
                            new Point(45, 12),
                            new Point(65, 12)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        e.Graphics.DrawString(StringResources.StringTable.GetString2(47618), f, Brushes.Gray, new PointF(1, 6));
                        break;
                    }
                // A straight line with a 10-pixel-wide segment from x 35 to 50 drawn on top.
                case 3:
                    {
                        pointList = new[]
                        {
                            new Point(15, 12),
                            new Point(65, 12)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        pointList = new[]
                        {
                            new Point(35, 12),
                            new Point(50, 12)
                        };
                        e.Graphics.DrawLines(new Pen(Color.Blue, 10), pointList);
                        e.Graphics.DrawString(StringResources.StringTable.GetString2(47624), f, Brushes.Gray, new PointF(1, 6));
                        break;
                    }

                // Case 3's picture plus one diagonal from (33,20) to (52,4).
                case 4:
                    {
                        pointList = new[]
                        {
                            new Point(15, 12),
                            new Point(65, 12)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        pointList = new[]
                        {
                            new Point(35, 12),
                            new Point(50, 12)
                        };
                        e.Graphics.DrawLines(new Pen(Color.Blue, 10), pointList);
                        pointList = new[]
                        {
                            new Point(33, 20),
                            new Point(52, 4)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        e.Graphics.DrawString(StringResources.StringTable.GetString2(47630), f, Brushes.Gray, new PointF(1, 6));
                        break;
                    }
                // Two polylines that slope across each other between x 30 and 50.
                case 5:
                    {
                        pointList = new[]
                        {
                            new Point(15, 12),
                            new Point(30, 12),
                            new Point(50, 15)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        pointList = new[]
                        {
                            new Point(65, 12),
                            new Point(50, 12),
                            new Point(31, 9)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        e.Graphics.DrawString(StringResources.StringTable.GetString2(47636), f, Brushes.Gray, new PointF(1, 6));
                        break;
                    }
                // Case 5's picture plus a yellow 2-pixel segment from (30,10) to (49,13) between
                // the two sloped lines.
                case 6:
                    {
                        pointList = new[]
                        {
                            new Point(15, 12),
                            new Point(30, 12),
                            new Point(50, 15)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        pointList = new[]
                        {
                            new Point(65, 12),
                            new Point(50, 12),
                            new Point(31, 9)
                        };
                        e.Graphics.DrawLines(p, pointList);
                        pointList = new[]
                        {
                            new Point(30, 10),
                            new Point(49, 13)
                        };
                        e.Graphics.DrawLines(new Pen(Color.Yellow, 2), pointList);
                        e.Graphics.DrawString(StringResources.StringTable.GetString2(47642), f, Brushes.Gray, new PointF(1, 6));
                        break;
                    }

                // A red X: two crossing diagonals from x 20 to 55.
                case 7:
                    {
                        pointList = new[]
                        {
                            new Point(20,5),
                            new Point(55,18)
                        };
                        e.Graphics.DrawLines(new Pen(Color.Red, 2), pointList);
                        pointList = new[]
                        {
                            new Point(20,18),
                            new Point(55,5)
                        };
                        e.Graphics.DrawLines(new Pen(Color.Red, 2), pointList);
                        e.Graphics.DrawString(StringResources.StringTable.GetString2(47648), f, Brushes.Gray, new PointF(1, 6));
                        break;
                    }
            }
        }

        /// <summary>
        /// Same pattern as the hook drop-down. The item index goes into the static
        /// RebarCommands.sideMode, and then EditRebarSide is issued on the canvas.
        /// </summary>
        void SideDropDown_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            RebarEditing.RebarCommands.sideMode = (int)e.ClickedItem.Tag;
            snowDraw1.Command(new SnowDraw.CommandVoid(RebarEditing.RebarCommands.EditRebarSide), true);
        }

        /// <summary>
        /// Cycles the global Main_IsBuChang100 through 0, 2, 1 and back to 0. Example: 0 becomes 2,
        /// 2 is decremented to 1, 1 to 0. A value above 2 just counts down until it reaches 0.
        /// </summary>
        void toolButtonBuChang_Click(object sender, EventArgs e)
        {
            if (GeometryHelpers.Setup.Main_IsBuChang100 == 0) GeometryHelpers.Setup.Main_IsBuChang100 = 2;
            else GeometryHelpers.Setup.Main_IsBuChang100--;

            // Uses the same three-way label mapping by value as RefreshToolStates. After that the
            // button state is on for any value other than 0.
            toolButtonBuChang.Text = GeometryHelpers.Setup.Main_IsBuChang100 == 2 ? StringResources.StringTable.GetString2(47676) : GeometryHelpers.Setup.Main_IsBuChang100 == 1 ? StringResources.StringTable.GetString2(47664) : StringResources.StringTable.GetString2(47654);
            GarvoriaFrom.SetButtonState(toolButtonBuChang, GeometryHelpers.Setup.Main_IsBuChang100 != 0, true);
        }

        /// <summary>
        /// Clearing the static CurrentView makes OutBook and the calculate and output handlers stop
        /// early from now on, until AddEntity sets it again. The form is then reported to
        /// VerClass.ToggleFormShow with false.
        /// </summary>
        void GarvoriaZheForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            CurrentView = null;
            VerClass.ToggleFormShow(this, false);
        }

        /// <summary>
        /// Flips a global setting on GeometryHelpers.Setup, not on this form. Other forms pick up
        /// the new value when they next run their own refresh.
        /// </summary>
        void toolButtonYaoJin_Click(object sender, EventArgs e)
        {
            GeometryHelpers.Setup.Main_YaoJinTongChang = !GeometryHelpers.Setup.Main_YaoJinTongChang;
            GarvoriaFrom.SetButtonState(toolButtonYaoJin, GeometryHelpers.Setup.Main_YaoJinTongChang, true);
        }

        /// <summary>
        /// Works the same way as the YaoJin toggle, but for Main_DiJinTongChang.
        /// </summary>
        void toolButtonDiJin_Click(object sender, EventArgs e)
        {
            GeometryHelpers.Setup.Main_DiJinTongChang = !GeometryHelpers.Setup.Main_DiJinTongChang;
            GarvoriaFrom.SetButtonState(toolButtonDiJin, GeometryHelpers.Setup.Main_DiJinTongChang, true);
        }

        /// <summary>
        /// Wired to Enter by InitializeComponent. It does the same refresh as
        /// GarvoriaZheForm_Enter.
        /// </summary>
        void RefreshOnEnter(object sender, EventArgs e)
        {
            RefreshToolStates();
        }

        /// <summary>
        /// Passes 3 and this form to VerClass.ReopenEditForm, which decides how the editor is shown
        /// again.
        /// </summary>
        void toolButtonShowMode_Click(object sender, EventArgs e)
        {
            VerClass.ReopenEditForm(3, this);
        }

        /// <summary>
        /// Floating mode is detected by comparing the button text with a resource string. It only
        /// works while SetGuDing sets the text from FormShowModel.GetOrientationName and that text matches the
        /// string exactly.
        /// </summary>
        public bool IsFloatingMode => toolButtonShowMode.Text == StringResources.StringTable.GetString2(47690);

        /// <summary>
        /// Copies the icon and orientation name from GeometryHelpers.Setup.FormShowModel onto the
        /// show-mode button. The fixed-state button is hidden in landscape. Both Load and outside
        /// callers use it to resync after the show model changes.
        /// </summary>
        public void SetGuDing()
        {
            toolButtonShowMode.Image = GeometryHelpers.Setup.FormShowModel.GetIconImage();
            toolButtonShowMode.Text = GeometryHelpers.Setup.FormShowModel.GetOrientationName();
            toolButtonFixedState.Visible = !GeometryHelpers.Setup.FormShowModel.IsLandscape;
        }

        /// <summary>
        /// A second accessor for snowDraw1, the same object GetSnowDraw returns.
        /// </summary>
        public SnowDraw XuanFuName => snowDraw1;

        /// <summary>
        /// Wired to toolButtonLock. It hands the button and the current view to
        /// GarvoriaFrom.LockFun, which does the locking and sets the button's look.
        /// </summary>
        void ToolStripButton4_Click(object sender, EventArgs e)
        {
            GarvoriaFrom.LockFun(toolButtonLock, CurrentView);
        }

        /// <summary>
        /// Wired to toolButtonFixedState's click. It starts InsertNoteText from BeamRebarDrafting.
        /// </summary>
        void 半成品半积模ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This command goes to the visible snowDraw1.
            snowDraw1.Command(new SnowDraw.CommandVoid(BeamRebarDrafting.BeamRebarCommands.InsertNoteText), true);
        }

        /// <summary>
        /// Disposes components only on an explicit dispose and then calls the base Form, which
        /// disposes the controls that sit in its Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar in display order: the side and hook drop-downs, a separator, the
        /// command buttons, a second separator, then the three toggles. Names, texts and tooltips
        /// come from the string table by id, and every click handler is wired here. snowDraw1 is
        /// added to Controls before toolStrip1. WinForms lays out docked controls from the end of
        /// the collection, so the top toolbar takes its space first and the Fill canvas gets what
        /// remains below it.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GarvoriaZheForm));
            toolStrip1 = new ToolStrip();
            dropDownSide = new ToolStripDropDownButton();
            sideItem0 = new ToolStripMenuItem();
            sideItem1 = new ToolStripMenuItem();
            sideItem2 = new ToolStripMenuItem();
            sideItem3 = new ToolStripMenuItem();
            sideItem4 = new ToolStripMenuItem();
            sideItem5 = new ToolStripMenuItem();
            sideItem6 = new ToolStripMenuItem();
            sideItem7 = new ToolStripMenuItem();
            dropDownHook = new ToolStripDropDownButton();
            hookItem0 = new ToolStripMenuItem();
            hookItem1 = new ToolStripMenuItem();
            hookItem2 = new ToolStripMenuItem();
            hookItem3 = new ToolStripMenuItem();
            hookItem4 = new ToolStripMenuItem();
            hookItem5 = new ToolStripMenuItem();
            hookItem6 = new ToolStripMenuItem();
            hookItem7 = new ToolStripMenuItem();
            hookItem8 = new ToolStripMenuItem();
            hookItem9 = new ToolStripMenuItem();
            hookItem10 = new ToolStripMenuItem();
            hookItem11 = new ToolStripMenuItem();
            hookItem12 = new ToolStripMenuItem();
            hookItem13 = new ToolStripMenuItem();
            hookItem14 = new ToolStripMenuItem();
            hookItem15 = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            toolButtonCopy = new ToolStripButton();
            toolButtonMerge = new ToolStripButton();
            toolButtonSplit = new ToolStripButton();
            toolButtonAlign = new ToolStripButton();
            toolButtonLayout = new ToolStripButton();
            toolButtonClearPaint = new ToolStripButton();
            toolButtonResult = new ToolStripButton();
            toolButtonFixedState = new ToolStripButton();
            toolButtonShowMode = new ToolStripButton();
            toolButtonLock = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            toolButtonYaoJin = new ToolStripButton();
            toolButtonDiJin = new ToolStripButton();
            toolButtonBuChang = new ToolStripButton();
            snowDraw1 = new SnowDraw();
            snowDraw2 = new SnowDraw();
            toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            toolStrip1.Items.AddRange(new ToolStripItem[] { dropDownSide, dropDownHook, toolStripSeparator1, toolButtonCopy, toolButtonMerge, toolButtonSplit, toolButtonAlign, toolButtonLayout, toolButtonClearPaint, toolButtonResult, toolButtonFixedState, toolButtonShowMode, toolButtonLock, toolStripSeparator2, toolButtonYaoJin, toolButtonDiJin, toolButtonBuChang });
            toolStrip1.Location = new Point(0, 0);
            toolStrip1.Name = StringResources.StringTable.GetString2(47698);
            toolStrip1.Size = new Size(1288, 40);
            toolStrip1.TabIndex = 0;
            toolStrip1.Text = StringResources.StringTable.GetString2(47722);
            // 
            // dropDownSide
            // 
            dropDownSide.DisplayStyle = ToolStripItemDisplayStyle.Text;
            dropDownSide.DropDownItems.AddRange(new ToolStripItem[] { sideItem0, sideItem1, sideItem2, sideItem3, sideItem4, sideItem5, sideItem6, sideItem7 });
            dropDownSide.Image = (Image)resources.GetObject(StringResources.StringTable.GetString2(47746));
            dropDownSide.ImageTransparentColor = Color.Magenta;
            dropDownSide.Name = StringResources.StringTable.GetString2(47796);
            dropDownSide.Size = new Size(69, 37);
            dropDownSide.Text = StringResources.StringTable.GetString2(47834);
            dropDownSide.DropDownItemClicked += new ToolStripItemClickedEventHandler(SideDropDown_ItemClicked);
            // 
            // sideItem0 - sideItem7
            // 
            sideItem0.Name = StringResources.StringTable.GetString2(47846);
            sideItem0.Size = new Size(68, 22);
            sideItem1.Name = StringResources.StringTable.GetString2(47888);
            sideItem1.Size = new Size(68, 22);
            sideItem2.Name = StringResources.StringTable.GetString2(47930);
            sideItem2.Size = new Size(68, 22);
            sideItem3.Name = StringResources.StringTable.GetString2(47972);
            sideItem3.Size = new Size(68, 22);
            sideItem4.Name = StringResources.StringTable.GetString2(48014);
            sideItem4.Size = new Size(68, 22);
            sideItem5.Name = StringResources.StringTable.GetString2(48056);
            sideItem5.Size = new Size(68, 22);
            sideItem6.Name = StringResources.StringTable.GetString2(48098);
            sideItem6.Size = new Size(68, 22);
            sideItem7.Name = StringResources.StringTable.GetString2(48140);
            sideItem7.Size = new Size(68, 22);
            // 
            // dropDownHook
            // 
            dropDownHook.DisplayStyle = ToolStripItemDisplayStyle.Text;
            dropDownHook.DropDownItems.AddRange(new ToolStripItem[] { hookItem0, hookItem1, hookItem2, hookItem3, hookItem4, hookItem5, hookItem6, hookItem7, hookItem8, hookItem9, hookItem10, hookItem11, hookItem12, hookItem13, hookItem14, hookItem15 });
            dropDownHook.Image = (Image)resources.GetObject(StringResources.StringTable.GetString2(48182));
            dropDownHook.ImageTransparentColor = Color.Magenta;
            dropDownHook.Name = StringResources.StringTable.GetString2(48224);
            dropDownHook.Size = new Size(69, 37);
            dropDownHook.Text = StringResources.StringTable.GetString2(48254);
            dropDownHook.DropDownItemClicked += new ToolStripItemClickedEventHandler(HookDropDown_ItemClicked);
            // 
            // hookItem0 - hookItem15
            // 
            hookItem0.Name = StringResources.StringTable.GetString2(48266);
            hookItem0.Size = new Size(68, 22);
            hookItem1.Name = StringResources.StringTable.GetString2(48306);
            hookItem1.Size = new Size(68, 22);
            hookItem2.Name = StringResources.StringTable.GetString2(48346);
            hookItem2.Size = new Size(68, 22);
            hookItem3.Name = StringResources.StringTable.GetString2(48386);
            hookItem3.Size = new Size(68, 22);
            hookItem4.Name = StringResources.StringTable.GetString2(48426);
            hookItem4.Size = new Size(68, 22);
            hookItem5.Name = StringResources.StringTable.GetString2(48466);
            hookItem5.Size = new Size(68, 22);
            hookItem6.Name = StringResources.StringTable.GetString2(48506);
            hookItem6.Size = new Size(68, 22);
            hookItem7.Name = StringResources.StringTable.GetString2(48546);
            hookItem7.Size = new Size(68, 22);
            hookItem8.Name = StringResources.StringTable.GetString2(48586);
            hookItem8.Size = new Size(68, 22);
            hookItem9.Name = StringResources.StringTable.GetString2(48628);
            hookItem9.Size = new Size(68, 22);
            hookItem10.Name = StringResources.StringTable.GetString2(48670);
            hookItem10.Size = new Size(68, 22);
            hookItem11.Name = StringResources.StringTable.GetString2(48712);
            hookItem11.Size = new Size(68, 22);
            hookItem12.Name = StringResources.StringTable.GetString2(48754);
            hookItem12.Size = new Size(68, 22);
            hookItem13.Name = StringResources.StringTable.GetString2(48796);
            hookItem13.Size = new Size(68, 22);
            hookItem14.Name = StringResources.StringTable.GetString2(48836);
            hookItem14.Size = new Size(68, 22);
            hookItem15.Name = StringResources.StringTable.GetString2(48878);
            hookItem15.Size = new Size(68, 22);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = StringResources.StringTable.GetString2(48920);
            toolStripSeparator1.Size = new Size(6, 40);
            // 
            // toolButtonCopy
            // 
            toolButtonCopy.Image = Properties.Resources.CopyRebar;
            toolButtonCopy.ImageScaling = ToolStripItemImageScaling.None;
            toolButtonCopy.ImageTransparentColor = Color.Magenta;
            toolButtonCopy.Name = StringResources.StringTable.GetString2(48962);
            toolButtonCopy.Size = new Size(36, 37);
            toolButtonCopy.Text = StringResources.StringTable.GetString2(48984);
            toolButtonCopy.TextDirection = ToolStripTextDirection.Horizontal;
            toolButtonCopy.TextImageRelation = TextImageRelation.ImageAboveText;
            toolButtonCopy.ToolTipText = StringResources.StringTable.GetString2(48992);
            toolButtonCopy.Click += new EventHandler(MitigateToolStripMenuItem_Click);
            // 
            // toolButtonMerge
            // 
            toolButtonMerge.Image = Properties.Resources.MergeRebar;
            toolButtonMerge.ImageScaling = ToolStripItemImageScaling.None;
            toolButtonMerge.ImageTransparentColor = Color.Magenta;
            toolButtonMerge.Name = StringResources.StringTable.GetString2(49026);
            toolButtonMerge.Size = new Size(36, 37);
            toolButtonMerge.Text = StringResources.StringTable.GetString2(49048);
            toolButtonMerge.TextImageRelation = TextImageRelation.ImageAboveText;
            toolButtonMerge.Click += new EventHandler(setBackgrondColorToolStripMenuItem_Click);
            // 
            // toolButtonSplit
            // 
            toolButtonSplit.Image = Properties.Resources.SplitRebar;
            toolButtonSplit.ImageScaling = ToolStripItemImageScaling.None;
            toolButtonSplit.ImageTransparentColor = Color.Magenta;
            toolButtonSplit.Name = StringResources.StringTable.GetString2(49056);
            toolButtonSplit.Size = new Size(36, 37);
            toolButtonSplit.Text = StringResources.StringTable.GetString2(49080);
            toolButtonSplit.TextImageRelation = TextImageRelation.ImageAboveText;
            toolButtonSplit.Click += new EventHandler(scaleToolStripMenuItem_Click);
            // 
            // toolButtonAlign
            // 
            toolButtonAlign.Image = Properties.Resources.AlignRebar;
            toolButtonAlign.ImageScaling = ToolStripItemImageScaling.None;
            toolButtonAlign.ImageTransparentColor = Color.Magenta;
            toolButtonAlign.Name = StringResources.StringTable.GetString2(49088);
            toolButtonAlign.Size = new Size(48, 37);
            toolButtonAlign.Text = StringResources.StringTable.GetString2(49124);
            toolButtonAlign.TextImageRelation = TextImageRelation.ImageAboveText;
            toolButtonAlign.Click += new EventHandler(setAlignToolStripMenuItem_Click);
            // 
            // toolButtonLayout
            // 
            toolButtonLayout.Image = (Image)resources.GetObject(StringResources.StringTable.GetString2(49134));
            toolButtonLayout.ImageScaling = ToolStripItemImageScaling.None;
            toolButtonLayout.ImageTransparentColor = Color.Transparent;
            toolButtonLayout.Name = StringResources.StringTable.GetString2(49176);
            toolButtonLayout.Size = new Size(48, 37);
            toolButtonLayout.Text = StringResources.StringTable.GetString2(49206);
            toolButtonLayout.TextImageRelation = TextImageRelation.ImageAboveText;
            toolButtonLayout.Click += new EventHandler(fontToolStripMenuItem_Click);
            // 
            // toolButtonClearPaint
            // 
            toolButtonClearPaint.Image = Properties.Resources.ClearPaint;
            toolButtonClearPaint.ImageScaling = ToolStripItemImageScaling.None;
            toolButtonClearPaint.ImageTransparentColor = Color.Magenta;
            toolButtonClearPaint.Name = StringResources.StringTable.GetString2(49216);
            toolButtonClearPaint.Size = new Size(36, 37);
            toolButtonClearPaint.Text = StringResources.StringTable.GetString2(49244);
            toolButtonClearPaint.TextImageRelation = TextImageRelation.ImageAboveText;
            toolButtonClearPaint.Click += new EventHandler(toolStripButton清空Paint_Click);
            // 
            // toolButtonResult
            // 
            toolButtonResult.Image = Properties.Resources.OutputResult;
            toolButtonResult.ImageScaling = ToolStripItemImageScaling.None;
            toolButtonResult.ImageTransparentColor = Color.Magenta;
            toolButtonResult.Name = StringResources.StringTable.GetString2(49252);
            toolButtonResult.Size = new Size(48, 37);
            toolButtonResult.Text = StringResources.StringTable.GetString2(49292);
            toolButtonResult.TextImageRelation = TextImageRelation.ImageAboveText;
            toolButtonResult.ToolTipText = StringResources.StringTable.GetString2(49302);
            toolButtonResult.Click += new EventHandler(结果输出ToolStripMenuItem_Click);
            // 
            // toolButtonFixedState
            // 
            toolButtonFixedState.Image = Properties.Resources.FixedState;
            toolButtonFixedState.ImageScaling = ToolStripItemImageScaling.None;
            toolButtonFixedState.ImageTransparentColor = Color.Magenta;
            toolButtonFixedState.Name = StringResources.StringTable.GetString2(49324);
            toolButtonFixedState.Size = new Size(36, 37);
            toolButtonFixedState.Text = StringResources.StringTable.GetString2(49344);
            toolButtonFixedState.TextImageRelation = TextImageRelation.ImageAboveText;
            toolButtonFixedState.ToolTipText = StringResources.StringTable.GetString2(49352);
            toolButtonFixedState.Click += new EventHandler(半成品半积模ToolStripMenuItem_Click);
            // 
            // toolButtonShowMode
            // 
            toolButtonShowMode.Image = Properties.Resources.ShowMode;
            toolButtonShowMode.ImageTransparentColor = Color.Magenta;
            toolButtonShowMode.Name = StringResources.StringTable.GetString2(49364);
            toolButtonShowMode.Size = new Size(36, 37);
            toolButtonShowMode.Text = StringResources.StringTable.GetString2(49384);
            toolButtonShowMode.TextImageRelation = TextImageRelation.ImageAboveText;
            toolButtonShowMode.Click += new EventHandler(toolButtonShowMode_Click);
            // 
            // toolButtonLock
            // 
            toolButtonLock.Image = Properties.Resources.Lock;
            toolButtonLock.ImageTransparentColor = Color.Magenta;
            toolButtonLock.Name = StringResources.StringTable.GetString2(49392);
            toolButtonLock.Size = new Size(36, 37);
            toolButtonLock.Text = StringResources.StringTable.GetString2(49410);
            toolButtonLock.TextImageRelation = TextImageRelation.ImageAboveText;
            toolButtonLock.ToolTipText = StringResources.StringTable.GetString2(49418);
            toolButtonLock.Click += new EventHandler(ToolStripButton4_Click);
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = StringResources.StringTable.GetString2(49438);
            toolStripSeparator2.Size = new Size(6, 40);
            // 
            // toolButtonYaoJin
            // 
            toolButtonYaoJin.Image = Properties.Resources.ToggleButton;
            toolButtonYaoJin.ImageScaling = ToolStripItemImageScaling.None;
            toolButtonYaoJin.ImageTransparentColor = Color.Magenta;
            toolButtonYaoJin.Name = StringResources.StringTable.GetString2(49480);
            toolButtonYaoJin.Size = new Size(60, 37);
            toolButtonYaoJin.Text = StringResources.StringTable.GetString2(49524);
            toolButtonYaoJin.TextImageRelation = TextImageRelation.ImageAboveText;
            toolButtonYaoJin.ToolTipText = StringResources.StringTable.GetString2(49536);
            toolButtonYaoJin.Click += new EventHandler(toolButtonYaoJin_Click);
            // 
            // toolButtonDiJin
            // 
            toolButtonDiJin.Image = Properties.Resources.ToggleButton;
            toolButtonDiJin.ImageScaling = ToolStripItemImageScaling.None;
            toolButtonDiJin.ImageTransparentColor = Color.Magenta;
            toolButtonDiJin.Name = StringResources.StringTable.GetString2(49548);
            toolButtonDiJin.Size = new Size(60, 37);
            toolButtonDiJin.Text = StringResources.StringTable.GetString2(49590);
            toolButtonDiJin.TextImageRelation = TextImageRelation.ImageAboveText;
            toolButtonDiJin.ToolTipText = StringResources.StringTable.GetString2(49602);
            toolButtonDiJin.Click += new EventHandler(toolButtonDiJin_Click);
            // 
            // toolButtonBuChang
            // 
            toolButtonBuChang.Image = Properties.Resources.ToggleButton;
            toolButtonBuChang.ImageScaling = ToolStripItemImageScaling.None;
            toolButtonBuChang.ImageTransparentColor = Color.Magenta;
            toolButtonBuChang.Name = StringResources.StringTable.GetString2(49614);
            toolButtonBuChang.Size = new Size(57, 37);
            toolButtonBuChang.Text = StringResources.StringTable.GetString2(49642);
            toolButtonBuChang.TextImageRelation = TextImageRelation.ImageAboveText;
            toolButtonBuChang.ToolTipText = StringResources.StringTable.GetString2(49656);
            toolButtonBuChang.Click += new EventHandler(toolButtonBuChang_Click);
            // 
            // snowDraw1
            // 
            snowDraw1.Dock = DockStyle.Fill;
            snowDraw1.Location = new Point(0, 40);
            snowDraw1.Name = StringResources.StringTable.GetString2(49668);
            snowDraw1.Size = new Size(1288, 738);
            snowDraw1.TabIndex = 1;
            // 
            // snowDraw2
            // 
            snowDraw2.Dock = DockStyle.Fill;
            snowDraw2.Location = new Point(0, 40);
            snowDraw2.Name = StringResources.StringTable.GetString2(49696);
            snowDraw2.Size = new Size(1288, 738);
            snowDraw2.TabIndex = 1;
            // 
            // GarvoriaZheForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1288, 778);
            this.Controls.Add(snowDraw1);
            this.Controls.Add(toolStrip1);
            this.Name = StringResources.StringTable.GetString2(49724);
            this.Text = StringResources.StringTable.GetString2(49752);
            this.FormClosed += new FormClosedEventHandler(GarvoriaZheForm_FormClosed);
            this.Load += new EventHandler(GarvoriaZheForm_Load);
            this.Enter += new EventHandler(RefreshOnEnter);
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
