/*
 * Hosts a drawing canvas (drawCanvas) with toolbars for editing the beam view held in the static
 * CurrentView, which is shared by every instance. LoadView installs that view and an optional
 * backup, loads the view editor's entities onto the canvas and syncs the toolbar, lock button and
 * type combo box. OnFormLoad wires the canvas start-draw, end-draw and remove events. OnStartDraw
 * then writes row labels, or draws ridges per row group; OnEndDraw draws dimensions for a single
 * selection. OutBook builds the calculation book from the same static view, and the two snap
 * helpers pick an x position from the nearest pillar span.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Grand;
using Etable;
using Snowe;
using Snow;

namespace UtilityBeam
{
	public partial class GarvoriaFrom : Form, IShow
	{
		/// <summary>
		/// Static, so it is shared by all forms and by static OutBook. It is set only by LoadView
		/// and stays at its last value when LoadView gets null.
		/// </summary>
		internal static UtilityViewBase CurrentView;

		/// <summary>
		/// Assigned by LoadView, which also binds the backup's new editor to the current view
		/// through SplitBeam.
		/// </summary>
		internal UtilityViewBase BackupView;

		internal GarvoriaFrom.BeamStateHolder stateHolder;

		private bool isDirty;

		private EGarvoriaList beamListForm;

		private UtilityBeam.A常规梁.RebarSizeColl rebarSizeForm;

		private IContainer components;

		private ToolStrip mainToolStrip2;

		private ToolStripButton copyButton;

		private ToolStripSeparator mainSeparator;

		private ToolStripButton saveButton;

		private ToolStripButton printButton;

		private ToolStripButton undoButton;

		private ToolStripButton redoButton;

		private ToolStripButton copyButton2;

		private ToolStripButton pasteButton;

		private ToolStripButton deleteButton2;

		private ToolStripButton directionButton;

		private ToolStripButton drawingToggleButton;

		private ToolStripButton panButton;

		private ToolStripButton fitButton;

		private ToolStripButton redoButton2;

		private ToolStripButton deleteButton;

		private ToolStripDropDownButton drawMenuButton;

		private ToolStripMenuItem drawLineMenuItem;

		private ToolStripMenuItem drawArcMenuItem;

		private ToolStripMenuItem drawRectMenuItem;

		private ToolStripMenuItem drawTextMenuItem;

		private ToolStrip mainToolStrip;

		private ToolStripButton autoSplitButton;

		private ToolStripButton jointSplitButton;

		private ToolStripButton linkPart4Button;

		private ToolStripButton leftToRightButton;

		private ToolStripButton scaleButton;

		private ToolStripButton bottomThroughButton;

		private ToolStripButton gridButton;

		private ToolStripButton hideStirrupButton;

		private ToolStripButton layerButton;

		private ToolStripMenuItem elementMenuItem;

		private ToolStripMenuItem beamMenuItem;

		private ToolStripMenuItem columnMenuItem;

		private ToolStripMenuItem wallMenuItem;

		private ToolStripMenuItem slabMenuItem;

		private ToolStripMenuItem stairMenuItem;

		private ToolStripMenuItem roofMenuItem;

		private ToolStripMenuItem openingMenuItem;

		private ToolStripMenuItem viewMenuItem;

		private ToolStripMenuItem exportMenuItem;

		private ToolStripMenuItem importMenuItem;

		private ToolStripMenuItem printMenuItem;

		private ToolStripMenuItem helpMenuItem;

		private ToolStripDropDownButton shapeDropDown;

		private ToolStripMenuItem alignMenuItem;

		private ToolStripMenuItem distributeMenuItem;

		private ToolStripMenuItem arrangeMenuItem;

		private ToolStripButton moveButton;

		private ToolStripButton explodeButton;

		private ToolStripButton joinButton;

		private ToolStripSeparator thirdSeparator;

		private ToolStripMenuItem changeMenuItem;

		private ToolStripMenuItem splitMenuItem;

		private ToolStripMenuItem mergeMenuItem;

		private ToolStripMenuItem offsetMenuItem;

		private ToolStripMenuItem extendMenuItem;

		private ToolStripMenuItem trimMenuItem;

		private ToolStripMenuItem breakMenuItem;

		private ToolStripMenuItem chamferMenuItem;

		private ToolStripDropDownButton annotateDropDownButton;

		private ToolStripButton dimensionButton;

		private ToolStripButton autoRecognizeButton;

		private SplitContainer mainSplitContainer;

		private TextBox commandTextBox;

		private RichTextBox logTextBox;

		private ToolStripButton exitButton;

		private ToolStripMenuItem exitMenuItem;

		private Snow.SnowDraw primaryDraw;

		private ToolStripComboBox beamTypeComboBox;

		private Snow.SnowDraw drawCanvas;

		private ToolStripButton simpleToolButton;

		internal ToolStripButton beamButton;

		internal ToolStripButton columnButton;

		internal ToolStripButton wallButton;

		internal ToolStripButton slabButton;

		internal ToolStripButton stairButton;

		internal ToolStripButton roofButton;

		internal ToolStripButton foundationButton;

		internal ToolStripButton chamferButton;

		internal ToolStripButton measureButton;

		internal ToolStripButton clipButton;

		internal ToolStripButton noteButton;

		private ToolStripSeparator fourthSeparator;

		private ToolStripButton confirmButton;

		private ToolStripButton cancelButton;

		private ToolStripButton applyButton;

		private ToolStripSeparator fifthSeparator;

		internal ToolStripButton settingsButton;

		internal ToolStripButton reportButton;

		internal ToolStripDropDownButton reportDropDownButton;

		internal ToolStripMenuItem pdfMenuItem;

		internal ToolStripMenuItem dwgMenuItem;

		internal ToolStripMenuItem excelMenuItem;

		internal ToolStripMenuItem otherReportMenuItem;

		private ToolStrip editToolStrip;

		internal ToolStripButton zoomWindowButton;

		private ToolStripComboBox modeComboBox;

		private ToolStripButton gridSnapButton;

		internal ToolStripButton beamMarkButton;

		internal ToolStripButton sectionMarkButton;

		internal ToolStripButton axisPickButton;

		internal ToolStripButton sizeMarkButton;

		internal ToolStripButton stirrupButton;

		internal ToolStripButton originMarkButton;

		internal ToolStripButton lockButton;

		private ToolStripSeparator sixthSeparator;

		internal ToolStripButton bottomMarkButton;

		private ToolStripButton zoomExtentsButton;

		private ToolStripButton zoomSelectButton;

		/// <summary>
		/// Returns drawCanvas, the canvas that LoadView fills and the draw events come from, not
		/// primaryDraw.
		/// </summary>
		public Snow.SnowDraw GetSnowDraw
		{
			get
			{
				return drawCanvas;
			}
		}

		/// <summary>
		/// Only instance fields are reset here; the static CurrentView keeps whatever an earlier
		/// form loaded.
		/// </summary>
		public GarvoriaFrom()
		{
			this.BackupView = null;
			this.stateHolder = null;
			this.isDirty = false;
			this.beamListForm = null;
			this.rebarSizeForm = null;
			this.components = null;
			this.InitializeComponent();
		}

		/// <summary>
		/// Forwards to the canvas's own record stack; this form keeps no record state.
		/// </summary>
		public void PushRecord()
		{
			this.drawCanvas.PushRecord();
		}

		public void PopRecord()
		{
			this.drawCanvas.PopRecord();
		}

		/// <summary>
		/// OutBook reads this through VerClass.BeamDrawFormWindow to decide whether a book may be
		/// built yet.
		/// </summary>
		internal bool IsDrawMenuEnabled()
		{
			return this.drawMenuButton.Enabled;
		}

		/// <summary>
		/// Blocks canvas deletion of ridge, pillar and focus entities; every other entity type may
		/// be removed. Cancel is set explicitly in both branches, so an earlier handler's value is
		/// always overwritten.
		/// </summary>
		private void OnRemovingEntity(Entity entity, CancelEventArgs args)
		{
			if (entity is RidgeView || entity is PillarView || entity is FocusEntityA)
			{
				args.Cancel = true;
				return;
			}
			args.Cancel = false;
		}

		/// <summary>
		/// Returns quietly when there is no view or editor, or when no entity matches the cache's
		/// ring or long-bar test. With no partition-line entities the book is built with part -1.
		/// Otherwise PartForm is shown with the partition count, and the book is built for the
		/// chosen Part only on OK. Cancel builds nothing.
		/// </summary>
		public static void OutBook(Grand.BookOutput book, object es)
		{
			if (GarvoriaFrom.CurrentView == null)
			{
				return;
			}
			if (GarvoriaFrom.CurrentView.editor == null)
			{
				return;
			}
			// Gates on the form registered in VerClass, not on this instance, since this method is
			// static.
			if (!VerClass.BeamDrawFormWindow.IsDrawMenuEnabled())
			{
                MessageBox.Show("采光天窗校审未完成，计算书需要等待梁式天窗校审完成！", "注意", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (GarvoriaFrom.CurrentView.editor.GetEntities().Count(new Func<Entity, bool>(GarvoriaFrom.BeamLambdaCache.Instance.IsRingOrChangGangView)) == 0)
			{
				return;
			}
			// The partition count is passed to PartForm as the number of parts to offer.
			int num = GarvoriaFrom.CurrentView.editor.GetEntities().Count(new Func<Entity, bool>(GarvoriaFrom.BeamLambdaCache.Instance.IsPartitionLineEntity));
			if (num == 0)
			{
				GarvoriaFrom.CurrentView.editor.BuildNormalBook(null, -1);
				return;
			}
			PartForm partForm = new PartForm(num);
			if (partForm.ShowDialog() == DialogResult.OK)
				GarvoriaFrom.CurrentView.editor.BuildNormalBook(null, partForm.Part);
		}

		private void OnFormLoad(object sender, EventArgs e)
		{
			// These handlers stay attached for the life of the form, so each canvas redraw calls
			// OnStartDraw and OnEndDraw.
			this.drawCanvas.StartDraw += new Action<Geometry>(this.OnStartDraw);
			this.drawCanvas.EndDraw += new Action<Geometry>(this.OnEndDraw);
			this.drawCanvas.RemoveEntity += new SnowDraw.RemoveEvent(this.OnRemovingEntity);
			this.drawCanvas.SimpleTool = true;
			// Items are added in the same order as LTypeConverter.GarvoriaType, so index positions
			// match. Only the label of entry 0 is replaced.
			for (int i = 0; i < LTypeConverter.GarvoriaType.Length; i++)
			{
				string item = LTypeConverter.GarvoriaType[i];
				if (i == 0)
				{
					item = "连续梁";
				}
				this.beamTypeComboBox.Items.Add(item);
			}
			// The handler is detached while SelectedItem is set from code, so HandleTypeChanged
			// does not run for a selection the user did not make.
			if (GarvoriaFrom.CurrentView != null)
			{
				this.beamTypeComboBox.SelectedIndexChanged -= new EventHandler(this.HandleTypeChanged);
				this.beamTypeComboBox.SelectedItem = GarvoriaFrom.CurrentView.LTypeString;
				this.beamTypeComboBox.SelectedIndexChanged += new EventHandler(this.HandleTypeChanged);
			}
			// Runs after the combo box is filled and synced, so the toggle state reflects the
			// loaded view.
			this.RefreshToggleButtons();
			this.AttachDropDownPainters();
			this.SetGuDing();
		}

		/// <summary>
		/// OnViewClick runs first and PrimaryLoadValue is reset before anything is loaded. With a
		/// null view, CurrentView, BackupView and the canvas contents stay as they were, but
		/// ShowAll, toolbar enabling and lock loading still run.
		/// </summary>
		internal void LoadView(UtilityViewBase view, UtilityViewBase backupView = null)
		{
			this.OnViewClick(null, null);
			VerClass.PrimaryLoadValue = 0.0;
			if (view != null)
			{
				if (backupView != null)
				{
					// The backup gets a fresh editor of the regular beam type whose SplitBeam
					// points at the main view.
					backupView.editor = new BeamRebarDrawing.BeamDrawing2(backupView, UtilityBeam.IGarvoriaType.常规梁);
					backupView.editor.SplitBeam = view;
				}
				this.BackupView = backupView;
				GarvoriaFrom.CurrentView = view;
				// Runs before the editor is read for its focus entity and entity list below.
				GarvoriaFrom.CurrentView.GetEditEntitys(UtilityBeam.IGarvoriaType.常规梁);
				FocusEntityA focusEntityA = GarvoriaFrom.CurrentView.editor.GetFocusEntity();
				if (focusEntityA != null)
				{
					// Editing the label or the beam type refreshes the toolbar state.
					focusEntityA.TagChanged = new GarvoriaFrom.FocusChangedHandler(this.RefreshToggleButtons);
				}
				this.drawCanvas.LoadEntityS(GarvoriaFrom.CurrentView.editor.GetEntities());
			}
			this.drawCanvas.ShowAll();
			this.SetToolbarEnabled(true);
			if (GarvoriaFrom.CurrentView != null)
			{
				// The button caption switches between a view-only and an edit label, depending on
				// whether the view is locked.
				if (GarvoriaFrom.CurrentView.IsLocked())
				{
					this.bottomThroughButton.Text = "查看连系梁参数";
				}
				else
				{
					this.bottomThroughButton.Text = "连系梁参数编辑";
				}
				// Same detach, set, reattach pattern as in OnFormLoad, so reloading a view does
				// not trigger a type change.
				this.beamTypeComboBox.SelectedIndexChanged -= new EventHandler(this.HandleTypeChanged);
				this.beamTypeComboBox.SelectedItem = GarvoriaFrom.CurrentView.LTypeString;
				this.beamTypeComboBox.SelectedIndexChanged += new EventHandler(this.HandleTypeChanged);
			}
			base.Enter += new EventHandler(this.OnFormEnter);
			// May pass null when no view has ever been loaded.
			GarvoriaFrom.LoadLock(this.lockButton, GarvoriaFrom.CurrentView);
		}

		/// <summary>
		/// Runs at the start of each canvas redraw and returns without drawing when no view is
		/// loaded. PrimaryLoadValue takes the view region's Y1 unless the geometry is a
		/// PrintingGeometry with a non-empty type name. DrawEntity runs over all canvas entities
		/// and fills listRidge, which the ridge loop below needs.
		/// </summary>
		internal void OnStartDraw(Snow.Geometry geometry)
		{
			GarvoriaFrom.GeometryDrawContext context = new GarvoriaFrom.GeometryDrawContext();
			context.Geometry = geometry;
			if (GarvoriaFrom.CurrentView == null)
			{
				return;
			}
			if (!(context.Geometry is PrintingGeometry) || context.Geometry.GetType().Name == "")
			{
				VerClass.PrimaryLoadValue = context.Geometry.ViewRegion.Y1;
			}
			context.listRidge = new List<RidgeView>();
			this.drawCanvas.ForEach(new Action<Entity>(context.DrawEntity));
			GarvoriaFrom.BeamLambdaCache cache = GarvoriaFrom.BeamLambdaCache.Instance;
			// While the arranger is not ready, each ridge is drawn once per row group, with Index
			// 0..RowGroupCount-1, against the collected GangJinFuShi list. The method then
			// returns, so no labels are drawn and the editor is never checked.
			if (!BeamRebarLayout.BeamRebarArranger.IsReady)
			{
				GarvoriaFrom.GangJinCollector collector = new GarvoriaFrom.GangJinCollector();
				collector.DrawContext = context;
				collector.gangjinList = this.drawCanvas.Where(new Func<Entity, bool>(cache.IsGangJinEntity))
					.Select(new Func<Entity, GangJinFuShi>(cache.AsGangJinEntity)).ToList<GangJinFuShi>();
				GarvoriaFrom.RidgeDrawContext ridgeContext = new GarvoriaFrom.RidgeDrawContext();
				ridgeContext.Parent = collector;
				ridgeContext.Index = 0;
				while (ridgeContext.Index < BeamRebarLayout.BeamRebarArranger.RowGroupCount)
				{
					ridgeContext.Parent.DrawContext.listRidge.ForEach(new Action<RidgeView>(ridgeContext.DrawRidge));
					ridgeContext.Index++;
				}
				return;
			}
			if (GarvoriaFrom.CurrentView.editor == null)
			{
				return;
			}
			List<ChangGangJinView> source = GarvoriaFrom.CurrentView.editor.GetEntities()
				.Where(new Func<Entity, bool>(cache.IsChangGangEntity))
				.Select(new Func<Entity, ChangGangJinView>(cache.AsChangGangEntity)).ToList<ChangGangJinView>();
			List<ChangGangJinView> list = source.Where(new Func<ChangGangJinView, bool>(cache.IsTopBarEntity))
				.OrderByDescending(new Func<ChangGangJinView, double>(cache.GetTopBarOffset)).ToList<ChangGangJinView>();
			// The labels share x = LengthOffset(). Each group anchors at its first entity after
			// sorting by descending offset key, and later lines step down 270 units. For example,
			// an anchor Y of 1000 puts labels at 1000 and 730, and the diagonal group's third
			// label at 460.
			double num2 = GarvoriaFrom.CurrentView.LengthOffset();
			// The colour is set once, so every label below is drawn in gray.
			context.Geometry.SetColor(Color.Gray);
			if (list.Count > 0)
			{
				context.Geometry.DrawString("主筋", new Grand.Point3d(num2, list[0].Offset.Y, 0.0), 250.0, 0.0, VerClass.EffectiveScale(), 0);
				context.Geometry.DrawString("纵筋", new Grand.Point3d(num2, list[0].Offset.Y - 270.0, 0.0), 250.0, 0.0, VerClass.EffectiveScale(), 0);
			}
			list = source.Where(new Func<ChangGangJinView, bool>(cache.IsWaistBarEntity))
				.OrderByDescending(new Func<ChangGangJinView, double>(cache.GetWaistBarOffset)).ToList<ChangGangJinView>();
			if (list.Count > 0)
			{
				context.Geometry.DrawString("箍筋", new Grand.Point3d(num2, list[0].Offset.Y, 0.0), 250.0, 0.0, VerClass.EffectiveScale(), 0);
				context.Geometry.DrawString("箍筋强度", new Grand.Point3d(num2, list[0].Offset.Y - 270.0, 0.0), 250.0, 0.0, VerClass.EffectiveScale(), 0);
			}
			list = source.Where(new Func<ChangGangJinView, bool>(cache.IsBottomBarEntity))
				.OrderByDescending(new Func<ChangGangJinView, double>(cache.GetBottomBarOffset)).ToList<ChangGangJinView>();
			if (list.Count > 0)
			{
				context.Geometry.DrawString("拉筋", new Grand.Point3d(num2, list[0].Offset.Y, 0.0), 250.0, 0.0, VerClass.EffectiveScale(), 0);
				context.Geometry.DrawString("拉筋强度", new Grand.Point3d(num2, list[0].Offset.Y - 270.0, 0.0), 250.0, 0.0, VerClass.EffectiveScale(), 0);
			}
			List<XieLaEntity> list2 = GarvoriaFrom.CurrentView.editor.GetEntities()
				.Where(new Func<Entity, bool>(cache.IsDiagonalEntity))
				.Select(new Func<Entity, XieLaEntity>(cache.AsDiagonalEntity))
				.OrderByDescending(new Func<XieLaEntity, double>(cache.GetDiagonalOffset)).ToList<XieLaEntity>();
			if (list2.Count > 0)
			{
				context.Geometry.DrawString("斜拉0", new Grand.Point3d(num2, list2[0].Origin.Y, 0.0), 250.0, 0.0, VerClass.EffectiveScale(), 0);
				context.Geometry.DrawString("斜拉1", new Grand.Point3d(num2, list2[0].Origin.Y - 270.0, 0.0), 250.0, 0.0, VerClass.EffectiveScale(), 0);
				context.Geometry.DrawString("斜拉2", new Grand.Point3d(num2, list2[0].Origin.Y - 540.0, 0.0), 250.0, 0.0, VerClass.EffectiveScale(), 0);
			}
			List<RingJinView> list3 = GarvoriaFrom.CurrentView.editor.GetEntities()
				.Where(new Func<Entity, bool>(cache.IsStirrupEntity))
				.Select(new Func<Entity, RingJinView>(cache.AsStirrupEntity))
				.OrderByDescending(new Func<RingJinView, double>(cache.GetStirrupOffset)).ToList<RingJinView>();
			if (list3.Count > 0)
			{
				context.Geometry.DrawString("环筋0", new Grand.Point3d(num2, list3[0].Origin.Y, 0.0), 250.0, 0.0, VerClass.EffectiveScale(), 0);
				context.Geometry.DrawString("环筋1", new Grand.Point3d(num2, list3[0].Origin.Y - 270.0, 0.0), 250.0, 0.0, VerClass.EffectiveScale(), 0);
			}
		}

		/// <summary>
		/// zhu must not be empty, because Min throws on an empty sequence. The pillar whose
		/// distance to StartX equals the minimum is chosen, the first on ties, and by default its
		/// span end array[1] is returned. If StartX lies more than 60*b from that end and left of
		/// the span start, and the pillar has a left ridge, the result becomes the span start. It
		/// moves to the ridge's far end if StartX is left of the ridge midpoint, or whenever the
		/// ridge has no left pillar.
		/// </summary>
		private static int FindRidgeSnapX(List<PillarView> zhu, int a, int b)
		{
			GarvoriaFrom.PillarSnapContext context = new GarvoriaFrom.PillarSnapContext();
			context.StartX = a;
			context.Tolerance = zhu.Min(new Func<PillarView, int>(context.GetStartDistance));
			PillarView pillarView = zhu.Where(new Func<PillarView, bool>(context.MatchesStartDistance)).ToList<PillarView>()[0];
			int[] array = pillarView.GetSpanRange();
			int num2 = array[1];
			if (Math.Abs(context.StartX - num2) > 60 * b && pillarView.PillarData.LeftRidge != null && context.StartX < array[0])
			{
				num2 = array[0];
				int num3 = array[0] - pillarView.PillarData.LeftRidge.Length;
				// Example: span [5000,5400], ridge length 3000, b=1, StartX 3000. The gap 2400 >
				// 60 and 3000 < 5000; the far end is 2000 and the midpoint 3500, so 2000 is
				// returned. With StartX 4000 and a left pillar present, 5000 is returned.
				if (context.StartX < (double)array[0] - (double)pillarView.PillarData.LeftRidge.Length * 0.5)
				{
					num2 = num3;
				}
				else if (pillarView.PillarData.LeftRidge.LeftPillar == null && context.StartX > num3)
				{
					num2 = num3;
				}
			}
			return num2;
		}

		/// <summary>
		/// Mirror of FindRidgeSnapX for the right side: the default is span start array[0]. It
		/// needs a right ridge and EndX past the start. It moves when EndX lies more than 60*b from
		/// the start and outside [start, start+Length], or whenever the right ridge has no right
		/// pillar. The result is then start+Length, or array[1]+ridge length once EndX passes
		/// array[1] plus half the ridge.
		/// </summary>
		private static int FindRightRidgeSnapX(List<PillarView> zhu, int a, int b)
		{
			GarvoriaFrom.EndPillarFilter context = new GarvoriaFrom.EndPillarFilter();
			int num = 0;
			context.EndX = a;
			context.Tolerance = zhu.Min(new Func<PillarView, int>(context.GetEndDistance));
			PillarView pillarView = zhu.Where(new Func<PillarView, bool>(context.MatchesEndDistance)).ToList<PillarView>()[0];
			int[] array = pillarView.GetSpanRange();
			num = array[0];
			if ((!(Math.Abs(context.EndX - num) <= 60 * b || (context.EndX <= num + pillarView.PillarData.Length && context.EndX >= num)) || (pillarView.PillarData.RightRidge != null && pillarView.PillarData.RightRidge.RightPillar == null)) && pillarView.PillarData.RightRidge != null && context.EndX > num)
			{
				num += pillarView.PillarData.Length;
				// Example: span [5000,5400], Length 400, ridge 3000, b=1, EndX 7000. It is far
				// from 5000 and outside [5000,5400], so num is 5400. Then 7000 > 6900, giving
				// 8400; EndX 6000 would give 5400.
				if (context.EndX > (double)array[1] + (double)pillarView.PillarData.RightRidge.Length * 0.5)
				{
					num = array[1] + pillarView.PillarData.RightRidge.Length;
				}
				else if (pillarView.PillarData.RightRidge.RightPillar == null && context.EndX > array[1] + pillarView.PillarData.RightRidge.Length)
				{
					num = array[1] + pillarView.PillarData.RightRidge.Length;
				}
			}
			return num;
		}

		/// <summary>
		/// Runs after each redraw and collects the pillars on the canvas, drawing nothing when
		/// there are none. Dimensions are drawn only when exactly one entity is selected; a null or
		/// multiple selection draws nothing.
		/// </summary>
		internal void OnEndDraw(Snow.Geometry geometry)
		{
			GarvoriaFrom.DimensionDrawer @class = new GarvoriaFrom.DimensionDrawer();
			@class.Geometry = geometry;
			@class.Pillars = new List<PillarView>();
			this.drawCanvas.ForEach(new Action<Entity>(@class.CollectPillar));
			if (@class.Pillars.Count == 0)
			{
				return;
			}
			@class.DimensionAction = new Action<int, int, ConnPointArray, int, int, int>(@class.DrawDimensions);
			if (this.drawCanvas.SeleEntityS != null && this.drawCanvas.SeleEntityS.Count == 1)
			{
				this.drawCanvas.SeleEntityS.ForEach(new Action<Entity>(@class.DrawEntityDimensions));
			}
		}

		/// <summary>
		/// Subscribed in LoadView, so the toggle buttons are refreshed whenever the form regains
		/// focus.
		/// </summary>
		private void OnFormEnter(object sender, EventArgs e)
		{
			this.RefreshToggleButtons();
		}
	}
}
