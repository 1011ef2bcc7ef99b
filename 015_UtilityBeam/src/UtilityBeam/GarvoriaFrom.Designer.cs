namespace UtilityBeam
{
    using Snow;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using StringTable = global::StringResources.StringTable;

    public partial class GarvoriaFrom : Form, IShow
    {
        #region 类
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GarvoriaFrom));
            this.mainToolStrip2 = new System.Windows.Forms.ToolStrip();
            this.beamTypeComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.annotateDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.changeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mergeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.offsetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.extendMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.trimMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.breakMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chamferMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shapeDropDown = new System.Windows.Forms.ToolStripDropDownButton();
            this.elementMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.beamMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.columnMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wallMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.slabMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stairMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.roofMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alignMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.arrangeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.layerButton = new System.Windows.Forms.ToolStripButton();
            this.directionButton = new System.Windows.Forms.ToolStripButton();
            this.copyButton2 = new System.Windows.Forms.ToolStripButton();
            this.pasteButton = new System.Windows.Forms.ToolStripButton();
            this.deleteButton2 = new System.Windows.Forms.ToolStripButton();
            this.undoButton = new System.Windows.Forms.ToolStripButton();
            this.moveButton = new System.Windows.Forms.ToolStripButton();
            this.redoButton = new System.Windows.Forms.ToolStripButton();
            this.zoomExtentsButton = new System.Windows.Forms.ToolStripButton();
            this.deleteButton = new System.Windows.Forms.ToolStripButton();
            this.drawingToggleButton = new System.Windows.Forms.ToolStripButton();
            this.printButton = new System.Windows.Forms.ToolStripButton();
            this.saveButton = new System.Windows.Forms.ToolStripButton();
            this.zoomSelectButton = new System.Windows.Forms.ToolStripButton();
            this.panButton = new System.Windows.Forms.ToolStripButton();
            this.fitButton = new System.Windows.Forms.ToolStripButton();
            this.redoButton2 = new System.Windows.Forms.ToolStripButton();
            this.copyButton = new System.Windows.Forms.ToolStripButton();
            this.exitButton = new System.Windows.Forms.ToolStripButton();
            this.thirdSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.bottomMarkButton = new System.Windows.Forms.ToolStripButton();
            this.gridSnapButton = new System.Windows.Forms.ToolStripButton();
            this.beamMarkButton = new System.Windows.Forms.ToolStripButton();
            this.sectionMarkButton = new System.Windows.Forms.ToolStripButton();
            this.axisPickButton = new System.Windows.Forms.ToolStripButton();
            this.stirrupButton = new System.Windows.Forms.ToolStripButton();
            this.sizeMarkButton = new System.Windows.Forms.ToolStripButton();
            this.originMarkButton = new System.Windows.Forms.ToolStripButton();
            this.joinButton = new System.Windows.Forms.ToolStripButton();
            this.explodeButton = new System.Windows.Forms.ToolStripButton();
            this.simpleToolButton = new System.Windows.Forms.ToolStripButton();
            this.lockButton = new System.Windows.Forms.ToolStripButton();
            this.sixthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.drawMenuButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.drawLineMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.drawArcMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.drawRectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.drawTextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainToolStrip = new System.Windows.Forms.ToolStrip();
            this.dimensionButton = new System.Windows.Forms.ToolStripButton();
            this.autoRecognizeButton = new System.Windows.Forms.ToolStripButton();
            this.autoSplitButton = new System.Windows.Forms.ToolStripButton();
            this.jointSplitButton = new System.Windows.Forms.ToolStripButton();
            this.linkPart4Button = new System.Windows.Forms.ToolStripButton();
            this.leftToRightButton = new System.Windows.Forms.ToolStripButton();
            this.scaleButton = new System.Windows.Forms.ToolStripButton();
            this.bottomThroughButton = new System.Windows.Forms.ToolStripButton();
            this.hideStirrupButton = new System.Windows.Forms.ToolStripButton();
            this.gridButton = new System.Windows.Forms.ToolStripButton();
            this.distributeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainSplitContainer = new System.Windows.Forms.SplitContainer();
            this.drawCanvas = new Snow.SnowDraw();
            this.logTextBox = new System.Windows.Forms.RichTextBox();
            this.commandTextBox = new System.Windows.Forms.TextBox();
            this.primaryDraw = new Snow.SnowDraw();
            this.fourthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.fifthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.editToolStrip = new System.Windows.Forms.ToolStrip();
            this.modeComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.beamButton = new System.Windows.Forms.ToolStripButton();
            this.columnButton = new System.Windows.Forms.ToolStripButton();
            this.wallButton = new System.Windows.Forms.ToolStripButton();
            this.slabButton = new System.Windows.Forms.ToolStripButton();
            this.stairButton = new System.Windows.Forms.ToolStripButton();
            this.roofButton = new System.Windows.Forms.ToolStripButton();
            this.foundationButton = new System.Windows.Forms.ToolStripButton();
            this.chamferButton = new System.Windows.Forms.ToolStripButton();
            this.measureButton = new System.Windows.Forms.ToolStripButton();
            this.clipButton = new System.Windows.Forms.ToolStripButton();
            this.noteButton = new System.Windows.Forms.ToolStripButton();
            this.confirmButton = new System.Windows.Forms.ToolStripButton();
            this.cancelButton = new System.Windows.Forms.ToolStripButton();
            this.applyButton = new System.Windows.Forms.ToolStripButton();
            this.settingsButton = new System.Windows.Forms.ToolStripButton();
            this.reportButton = new System.Windows.Forms.ToolStripButton();
            this.reportDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.pdfMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dwgMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.excelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.otherReportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomWindowButton = new System.Windows.Forms.ToolStripButton();
            this.mainToolStrip2.SuspendLayout();
            this.mainToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer)).BeginInit();
            this.mainSplitContainer.Panel1.SuspendLayout();
            this.mainSplitContainer.Panel2.SuspendLayout();
            this.mainSplitContainer.SuspendLayout();
            this.editToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainToolStrip2
            // 
            this.mainToolStrip2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.mainToolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.beamTypeComboBox, this.annotateDropDownButton, this.shapeDropDown, this.mainSeparator,
                this.layerButton, this.directionButton, this.copyButton2, this.pasteButton, this.deleteButton2,
                this.undoButton, this.moveButton, this.redoButton, this.zoomExtentsButton, this.deleteButton,
                this.drawingToggleButton, this.printButton, this.saveButton, this.zoomSelectButton, this.panButton,
                this.fitButton, this.redoButton2, this.copyButton, this.exitButton, this.thirdSeparator,
                this.bottomMarkButton, this.gridSnapButton, this.beamMarkButton, this.sectionMarkButton,
                this.axisPickButton, this.stirrupButton, this.sizeMarkButton, this.originMarkButton,
                this.joinButton, this.explodeButton, this.simpleToolButton, this.lockButton,
                this.sixthSeparator, this.drawMenuButton });
            this.mainToolStrip2.Location = new System.Drawing.Point(0, 0);
            this.mainToolStrip2.Name = StringTable.GetString2(782);
            this.mainToolStrip2.Size = new System.Drawing.Size(1621, 40);
            this.mainToolStrip2.TabIndex = 0;
            this.mainToolStrip2.Text = StringTable.GetString2(806);
            // 
            // beamTypeComboBox
            // 
            this.beamTypeComboBox.AutoSize = false;
            this.beamTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.beamTypeComboBox.MaxDropDownItems = 30;
            this.beamTypeComboBox.Name = StringTable.GetString2(830);
            this.beamTypeComboBox.Size = new System.Drawing.Size(50, 25);
            // 
            // annotateDropDownButton
            // 
            this.annotateDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.annotateDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.changeMenuItem, this.splitMenuItem, this.mergeMenuItem, this.offsetMenuItem,
                this.extendMenuItem, this.trimMenuItem, this.breakMenuItem, this.chamferMenuItem });
            this.annotateDropDownButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(856));
            this.annotateDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.annotateDropDownButton.Name = StringTable.GetString2(906);
            this.annotateDropDownButton.Size = new System.Drawing.Size(69, 37);
            this.annotateDropDownButton.Text = StringTable.GetString2(944);
            this.annotateDropDownButton.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.HandleSymbolItemClicked);
            this.changeMenuItem.Name = StringTable.GetString2(956);
            this.changeMenuItem.Size = new System.Drawing.Size(68, 22);
            this.splitMenuItem.Name = StringTable.GetString2(998);
            this.splitMenuItem.Size = new System.Drawing.Size(68, 22);
            this.mergeMenuItem.Name = StringTable.GetString2(1040);
            this.mergeMenuItem.Size = new System.Drawing.Size(68, 22);
            this.offsetMenuItem.Name = StringTable.GetString2(1082);
            this.offsetMenuItem.Size = new System.Drawing.Size(68, 22);
            this.extendMenuItem.Name = StringTable.GetString2(1124);
            this.extendMenuItem.Size = new System.Drawing.Size(68, 22);
            this.trimMenuItem.Name = StringTable.GetString2(1166);
            this.trimMenuItem.Size = new System.Drawing.Size(68, 22);
            this.breakMenuItem.Name = StringTable.GetString2(1208);
            this.breakMenuItem.Size = new System.Drawing.Size(68, 22);
            this.chamferMenuItem.Name = StringTable.GetString2(1250);
            this.chamferMenuItem.Size = new System.Drawing.Size(68, 22);
            // 
            // shapeDropDown
            // 
            this.shapeDropDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.shapeDropDown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.elementMenuItem, this.beamMenuItem, this.columnMenuItem, this.wallMenuItem,
                this.slabMenuItem, this.stairMenuItem, this.roofMenuItem, this.openingMenuItem,
                this.viewMenuItem, this.exportMenuItem, this.importMenuItem, this.printMenuItem,
                this.helpMenuItem, this.alignMenuItem, this.arrangeMenuItem, this.exitMenuItem });
            this.shapeDropDown.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(1292));
            this.shapeDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.shapeDropDown.Name = StringTable.GetString2(1334);
            this.shapeDropDown.Size = new System.Drawing.Size(69, 37);
            this.shapeDropDown.Text = StringTable.GetString2(1364);
            this.shapeDropDown.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.HandleShapeItemClicked);
            this.elementMenuItem.Name = StringTable.GetString2(1376);
            this.elementMenuItem.Size = new System.Drawing.Size(68, 22);
            this.beamMenuItem.Name = StringTable.GetString2(1416);
            this.beamMenuItem.Size = new System.Drawing.Size(68, 22);
            this.columnMenuItem.Name = StringTable.GetString2(1456);
            this.columnMenuItem.Size = new System.Drawing.Size(68, 22);
            this.wallMenuItem.Name = StringTable.GetString2(1496);
            this.wallMenuItem.Size = new System.Drawing.Size(68, 22);
            this.slabMenuItem.Name = StringTable.GetString2(1536);
            this.slabMenuItem.Size = new System.Drawing.Size(68, 22);
            this.stairMenuItem.Name = StringTable.GetString2(1576);
            this.stairMenuItem.Size = new System.Drawing.Size(68, 22);
            this.roofMenuItem.Name = StringTable.GetString2(1616);
            this.roofMenuItem.Size = new System.Drawing.Size(68, 22);
            this.openingMenuItem.Name = StringTable.GetString2(1656);
            this.openingMenuItem.Size = new System.Drawing.Size(68, 22);
            this.viewMenuItem.Name = StringTable.GetString2(1696);
            this.viewMenuItem.Size = new System.Drawing.Size(68, 22);
            this.exportMenuItem.Name = StringTable.GetString2(1738);
            this.exportMenuItem.Size = new System.Drawing.Size(68, 22);
            this.importMenuItem.Name = StringTable.GetString2(1780);
            this.importMenuItem.Size = new System.Drawing.Size(68, 22);
            this.printMenuItem.Name = StringTable.GetString2(1822);
            this.printMenuItem.Size = new System.Drawing.Size(68, 22);
            this.helpMenuItem.Name = StringTable.GetString2(1864);
            this.helpMenuItem.Size = new System.Drawing.Size(68, 22);
            this.alignMenuItem.Name = StringTable.GetString2(1906);
            this.alignMenuItem.Size = new System.Drawing.Size(68, 22);
            this.arrangeMenuItem.Name = StringTable.GetString2(1946);
            this.arrangeMenuItem.Size = new System.Drawing.Size(68, 22);
            this.exitMenuItem.Name = StringTable.GetString2(1988);
            this.exitMenuItem.Size = new System.Drawing.Size(68, 22);
            this.mainSeparator.Name = StringTable.GetString2(2030);
            this.mainSeparator.Size = new System.Drawing.Size(6, 40);
            // 
            // layerButton
            // 
            this.layerButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.LayerImage;
            this.layerButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.layerButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.layerButton.Name = StringTable.GetString2(2072);
            this.layerButton.Size = new System.Drawing.Size(36, 37);
            this.layerButton.Text = StringTable.GetString2(2098);
            this.layerButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.layerButton.ToolTipText = StringTable.GetString2(2106);
            this.layerButton.Click += new System.EventHandler(this.OnDrawTool1Click);
            // 
            // directionButton
            // 
            this.directionButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.DirectionImage;
            this.directionButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.directionButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.directionButton.Name = StringTable.GetString2(2282);
            this.directionButton.Size = new System.Drawing.Size(36, 37);
            this.directionButton.Text = StringTable.GetString2(2304);
            this.directionButton.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.directionButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.directionButton.ToolTipText = StringTable.GetString2(2312);
            this.directionButton.Click += new System.EventHandler(this.OnDrawTool2Click);
            // 
            // copyButton2
            // 
            this.copyButton2.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.CopyImage;
            this.copyButton2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.copyButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copyButton2.Name = StringTable.GetString2(2396);
            this.copyButton2.Size = new System.Drawing.Size(36, 37);
            this.copyButton2.Text = StringTable.GetString2(2422);
            this.copyButton2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.copyButton2.Click += new System.EventHandler(this.OnDrawTool3Click);
            // 
            // pasteButton
            // 
            this.pasteButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.PasteImage;
            this.pasteButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.pasteButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pasteButton.Name = StringTable.GetString2(2430);
            this.pasteButton.Size = new System.Drawing.Size(36, 37);
            this.pasteButton.Text = StringTable.GetString2(2458);
            this.pasteButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.pasteButton.Click += new System.EventHandler(this.OnDrawTool4Click);
            // 
            // deleteButton2
            // 
            this.deleteButton2.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.DeleteImage;
            this.deleteButton2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.deleteButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteButton2.Name = StringTable.GetString2(2466);
            this.deleteButton2.Size = new System.Drawing.Size(36, 37);
            this.deleteButton2.Text = StringTable.GetString2(2494);
            this.deleteButton2.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.deleteButton2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.deleteButton2.Click += new System.EventHandler(this.OnDrawTool7Click);
            // 
            // undoButton
            // 
            this.undoButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.UndoImage;
            this.undoButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.undoButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.undoButton.Name = StringTable.GetString2(2502);
            this.undoButton.Size = new System.Drawing.Size(36, 37);
            this.undoButton.Text = StringTable.GetString2(2526);
            this.undoButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.undoButton.ToolTipText = StringTable.GetString2(2534);
            this.undoButton.Click += new System.EventHandler(this.OnSelectModeClick);
            // 
            // moveButton
            // 
            this.moveButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.MoveImage;
            this.moveButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.moveButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.moveButton.Name = StringTable.GetString2(2660);
            this.moveButton.Size = new System.Drawing.Size(36, 37);
            this.moveButton.Text = StringTable.GetString2(2684);
            this.moveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.moveButton.ToolTipText = StringTable.GetString2(2692);
            this.moveButton.Click += new System.EventHandler(this.OnDrawTool14Click);
            // 
            // redoButton
            // 
            this.redoButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.RedoImage;
            this.redoButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.redoButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.redoButton.Name = StringTable.GetString2(2726);
            this.redoButton.Size = new System.Drawing.Size(36, 37);
            this.redoButton.Text = StringTable.GetString2(2752);
            this.redoButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.redoButton.Click += new System.EventHandler(this.OnDrawTool5Click);
            // 
            // zoomExtentsButton
            // 
            this.zoomExtentsButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.ZoomExtentsImage;
            this.zoomExtentsButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.zoomExtentsButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.zoomExtentsButton.Name = StringTable.GetString2(2760);
            this.zoomExtentsButton.Size = new System.Drawing.Size(36, 37);
            this.zoomExtentsButton.Text = StringTable.GetString2(2782);
            this.zoomExtentsButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.zoomExtentsButton.ToolTipText = StringTable.GetString2(2790);
            this.zoomExtentsButton.Click += new System.EventHandler(this.OnDrawTool6Click);
            // 
            // deleteButton
            // 
            this.deleteButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.DeleteAllImage;
            this.deleteButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.deleteButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.deleteButton.Name = StringTable.GetString2(2810);
            this.deleteButton.Size = new System.Drawing.Size(36, 37);
            this.deleteButton.Text = StringTable.GetString2(2838);
            this.deleteButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.deleteButton.Click += new System.EventHandler(this.OnDrawTool8Click);
            // 
            // drawingToggleButton
            // 
            this.drawingToggleButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(2846));
            this.drawingToggleButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.drawingToggleButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.drawingToggleButton.Name = StringTable.GetString2(2888);
            this.drawingToggleButton.Size = new System.Drawing.Size(48, 37);
            this.drawingToggleButton.Text = StringTable.GetString2(2918);
            this.drawingToggleButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.drawingToggleButton.Click += new System.EventHandler(this.OnDrawTool13Click);
            // 
            // printButton
            // 
            this.printButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.PrintImage;
            this.printButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.printButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.printButton.Name = StringTable.GetString2(2928);
            this.printButton.Size = new System.Drawing.Size(36, 37);
            this.printButton.Text = StringTable.GetString2(2956);
            this.printButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.printButton.Click += new System.EventHandler(this.OnPartsClick);
            // 
            // saveButton
            // 
            this.saveButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.SaveImage;
            this.saveButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.saveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveButton.Name = StringTable.GetString2(2964);
            this.saveButton.Size = new System.Drawing.Size(48, 37);
            this.saveButton.Text = StringTable.GetString2(2996);
            this.saveButton.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.saveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.saveButton.Click += new System.EventHandler(this.OnDrawTool12Click);
            // 
            // zoomSelectButton
            // 
            this.zoomSelectButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.整合;
            this.zoomSelectButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomSelectButton.Name = StringTable.GetString2(3006);
            this.zoomSelectButton.Size = new System.Drawing.Size(36, 37);
            this.zoomSelectButton.Text = StringTable.GetString2(3042);
            this.zoomSelectButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.zoomSelectButton.ToolTipText = StringTable.GetString2(3050);
            this.zoomSelectButton.Click += new System.EventHandler(this.OnRebarSizeClicked);
            // 
            // panButton
            // 
            this.panButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.PanImage;
            this.panButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.panButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.panButton.Name = StringTable.GetString2(3058);
            this.panButton.Size = new System.Drawing.Size(36, 37);
            this.panButton.Text = StringTable.GetString2(3086);
            this.panButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.panButton.Click += new System.EventHandler(this.OnDrawTool9Click);
            // 
            // fitButton
            // 
            this.fitButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.toolStripButton2;
            this.fitButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.fitButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.fitButton.Name = StringTable.GetString2(3094);
            this.fitButton.Size = new System.Drawing.Size(36, 37);
            this.fitButton.Text = StringTable.GetString2(3122);
            this.fitButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.fitButton.ToolTipText = StringTable.GetString2(3130);
            this.fitButton.Click += new System.EventHandler(this.OnDrawTool10Click);
            // 
            // redoButton2
            // 
            this.redoButton2.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.RedoAllImage;
            this.redoButton2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.redoButton2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.redoButton2.Name = StringTable.GetString2(3210);
            this.redoButton2.Size = new System.Drawing.Size(36, 37);
            this.redoButton2.Text = StringTable.GetString2(3234);
            this.redoButton2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.redoButton2.Click += new System.EventHandler(this.OnDrawTool11Click);
            // 
            // copyButton
            // 
            this.copyButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.SetupImage;
            this.copyButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.copyButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.copyButton.Name = StringTable.GetString2(3242);
            this.copyButton.Size = new System.Drawing.Size(36, 37);
            this.copyButton.Text = StringTable.GetString2(3268);
            this.copyButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.copyButton.Click += new System.EventHandler(this.OnDrawSetupClick);
            // 
            // exitButton
            // 
            this.exitButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.button_shiqu_movey;
            this.exitButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.exitButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.exitButton.Name = StringTable.GetString2(3276);
            this.exitButton.Size = new System.Drawing.Size(48, 37);
            this.exitButton.Text = StringTable.GetString2(3300);
            this.exitButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.exitButton.Click += new System.EventHandler(this.OnDrawTool16Click);
            this.thirdSeparator.Name = StringTable.GetString2(3310);
            this.thirdSeparator.Size = new System.Drawing.Size(6, 40);
            // 
            // bottomMarkButton
            // 
            this.bottomMarkButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.BottomMarkImage;
            this.bottomMarkButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.bottomMarkButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bottomMarkButton.Name = StringTable.GetString2(3352);
            this.bottomMarkButton.Size = new System.Drawing.Size(36, 37);
            this.bottomMarkButton.Text = StringTable.GetString2(3372);
            this.bottomMarkButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.bottomMarkButton.ToolTipText = StringTable.GetString2(3380);
            this.bottomMarkButton.Click += new System.EventHandler(this.OnSnowCommandClicked);
            // 
            // gridSnapButton
            // 
            this.gridSnapButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(3392));
            this.gridSnapButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.gridSnapButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.gridSnapButton.Name = StringTable.GetString2(3434);
            this.gridSnapButton.Size = new System.Drawing.Size(36, 37);
            this.gridSnapButton.Text = StringTable.GetString2(3464);
            this.gridSnapButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.gridSnapButton.ToolTipText = StringTable.GetString2(3472);
            this.gridSnapButton.Click += new System.EventHandler(this.OnFlipStateClicked);
            // 
            // beamMarkButton
            // 
            this.beamMarkButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(3486));
            this.beamMarkButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.beamMarkButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.beamMarkButton.Name = StringTable.GetString2(3522);
            this.beamMarkButton.Size = new System.Drawing.Size(24, 37);
            this.beamMarkButton.Text = StringTable.GetString2(3546);
            this.beamMarkButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.beamMarkButton.ToolTipText = StringTable.GetString2(3552);
            this.beamMarkButton.Click += new System.EventHandler(this.OnSupplementClicked);
            // 
            // sectionMarkButton
            // 
            this.sectionMarkButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.拾取;
            this.sectionMarkButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.sectionMarkButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sectionMarkButton.Name = StringTable.GetString2(3564);
            this.sectionMarkButton.Size = new System.Drawing.Size(48, 37);
            this.sectionMarkButton.Text = StringTable.GetString2(3600);
            this.sectionMarkButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.sectionMarkButton.ToolTipText = StringTable.GetString2(3610);
            this.sectionMarkButton.Click += new System.EventHandler(this.OnEnableDrawingClicked);
            // 
            // axisPickButton
            // 
            this.axisPickButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.拾取;
            this.axisPickButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.axisPickButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.axisPickButton.Name = StringTable.GetString2(3624);
            this.axisPickButton.Size = new System.Drawing.Size(48, 37);
            this.axisPickButton.Text = StringTable.GetString2(3660);
            this.axisPickButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.axisPickButton.ToolTipText = StringTable.GetString2(3670);
            this.axisPickButton.Click += new System.EventHandler(this.OnDisableDrawingClicked);
            // 
            // stirrupButton
            // 
            this.stirrupButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.拾取;
            this.stirrupButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.stirrupButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stirrupButton.Name = StringTable.GetString2(3684);
            this.stirrupButton.Size = new System.Drawing.Size(36, 37);
            this.stirrupButton.Text = StringTable.GetString2(3720);
            this.stirrupButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.stirrupButton.ToolTipText = StringTable.GetString2(3730);
            this.stirrupButton.Click += new System.EventHandler(this.OnRefreshDataClicked);
            // 
            // sizeMarkButton
            // 
            this.sizeMarkButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.SizeMarkImage;
            this.sizeMarkButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.sizeMarkButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sizeMarkButton.Name = StringTable.GetString2(3744);
            this.sizeMarkButton.Size = new System.Drawing.Size(36, 37);
            this.sizeMarkButton.Text = StringTable.GetString2(3780);
            this.sizeMarkButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.sizeMarkButton.ToolTipText = StringTable.GetString2(3788);
            this.sizeMarkButton.Click += new System.EventHandler(this.OnLoadTableClicked);
            // 
            // originMarkButton
            // 
            this.originMarkButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(3802));
            this.originMarkButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.originMarkButton.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this.originMarkButton.Name = StringTable.GetString2(3842);
            this.originMarkButton.Size = new System.Drawing.Size(36, 37);
            this.originMarkButton.Text = StringTable.GetString2(3870);
            this.originMarkButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.originMarkButton.Click += new System.EventHandler(this.OnResetBeamClicked);
            // 
            // joinButton
            // 
            this.joinButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.Tool_ViewCeShi;
            this.joinButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.joinButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.joinButton.Name = StringTable.GetString2(3878);
            this.joinButton.Size = new System.Drawing.Size(36, 37);
            this.joinButton.Text = StringTable.GetString2(3902);
            this.joinButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.joinButton.Click += new System.EventHandler(this.OnViewClick);
            // 
            // explodeButton
            // 
            this.explodeButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.Tool_ViewFuShi;
            this.explodeButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.explodeButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.explodeButton.Name = StringTable.GetString2(3910);
            this.explodeButton.Size = new System.Drawing.Size(36, 37);
            this.explodeButton.Text = StringTable.GetString2(3934);
            this.explodeButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.explodeButton.Click += new System.EventHandler(this.OnCloseViewClick);
            // 
            // simpleToolButton
            // 
            this.simpleToolButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.SimpleToolImage;
            this.simpleToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.simpleToolButton.Name = StringTable.GetString2(3942);
            this.simpleToolButton.Size = new System.Drawing.Size(36, 37);
            this.simpleToolButton.Text = StringTable.GetString2(3962);
            this.simpleToolButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.simpleToolButton.Click += new System.EventHandler(this.OpenRebarSettings);
            // 
            // lockButton
            // 
            this.lockButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.LockImage;
            this.lockButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.lockButton.Name = StringTable.GetString2(3970);
            this.lockButton.Size = new System.Drawing.Size(36, 37);
            this.lockButton.Text = StringTable.GetString2(3988);
            this.lockButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.lockButton.ToolTipText = StringTable.GetString2(3996);
            this.lockButton.Click += new System.EventHandler(this.OnLockClicked);
            this.sixthSeparator.Name = StringTable.GetString2(4016);
            this.sixthSeparator.Size = new System.Drawing.Size(6, 40);
            // 
            // drawMenuButton
            // 
            this.drawMenuButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.drawLineMenuItem, this.drawArcMenuItem, this.drawRectMenuItem, this.drawTextMenuItem });
            this.drawMenuButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.Button_recal;
            this.drawMenuButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.drawMenuButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.drawMenuButton.Name = StringTable.GetString2(4058);
            this.drawMenuButton.Size = new System.Drawing.Size(69, 37);
            this.drawMenuButton.Text = StringTable.GetString2(4086);
            this.drawLineMenuItem.Name = StringTable.GetString2(4094);
            this.drawLineMenuItem.Size = new System.Drawing.Size(100, 22);
            this.drawLineMenuItem.Text = StringTable.GetString2(4136);
            this.drawLineMenuItem.Click += new System.EventHandler(this.OnTopBarCalcClick);
            this.drawArcMenuItem.Name = StringTable.GetString2(4144);
            this.drawArcMenuItem.Size = new System.Drawing.Size(100, 22);
            this.drawArcMenuItem.Text = StringTable.GetString2(4184);
            this.drawArcMenuItem.Click += new System.EventHandler(this.OnLeftWaistCalcClick);
            this.drawRectMenuItem.Name = StringTable.GetString2(4192);
            this.drawRectMenuItem.Size = new System.Drawing.Size(100, 22);
            this.drawRectMenuItem.Text = StringTable.GetString2(4230);
            this.drawRectMenuItem.Click += new System.EventHandler(this.OnBottomBarCalcClick);
            this.drawTextMenuItem.Name = StringTable.GetString2(4238);
            this.drawTextMenuItem.Size = new System.Drawing.Size(100, 22);
            this.drawTextMenuItem.Text = StringTable.GetString2(4276);
            this.drawTextMenuItem.Click += new System.EventHandler(this.OnStirrupCalcClick);
            // 
            // mainToolStrip
            // 
            this.mainToolStrip.AutoSize = false;
            this.mainToolStrip.BackColor = System.Drawing.Color.WhiteSmoke;
            this.mainToolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.dimensionButton, this.autoRecognizeButton, this.autoSplitButton, this.jointSplitButton,
                this.linkPart4Button, this.leftToRightButton, this.scaleButton, this.bottomThroughButton,
                this.hideStirrupButton, this.gridButton });
            this.mainToolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.mainToolStrip.Location = new System.Drawing.Point(0, 632);
            this.mainToolStrip.Name = StringTable.GetString2(4284);
            this.mainToolStrip.Size = new System.Drawing.Size(1621, 47);
            this.mainToolStrip.Stretch = true;
            this.mainToolStrip.TabIndex = 2;
            // 
            // dimensionButton
            // 
            this.dimensionButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.DimensionImage;
            this.dimensionButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.dimensionButton.Name = StringTable.GetString2(4308);
            this.dimensionButton.Size = new System.Drawing.Size(64, 21);
            this.dimensionButton.Text = StringTable.GetString2(4346);
            this.dimensionButton.Click += new System.EventHandler(this.OnToggleNonRegularClick);
            // 
            // autoRecognizeButton
            // 
            this.autoRecognizeButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.autoRecognizeButton.Image = (System.Drawing.Image)UtilityBeam.Properties.Resources.AutoRecognizeImage;
            this.autoRecognizeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.autoRecognizeButton.Name = StringTable.GetString2(4356);
            this.autoRecognizeButton.Size = new System.Drawing.Size(76, 21);
            this.autoRecognizeButton.Text = StringTable.GetString2(4386);
            this.autoRecognizeButton.Click += new System.EventHandler(this.OnCycleAutoRecognizeClick);
            // 
            // autoSplitButton
            // 
            this.autoSplitButton.AutoToolTip = false;
            this.autoSplitButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(4398));
            this.autoSplitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.autoSplitButton.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.autoSplitButton.Name = StringTable.GetString2(4450);
            this.autoSplitButton.Size = new System.Drawing.Size(76, 21);
            this.autoSplitButton.Text = StringTable.GetString2(4490);
            this.autoSplitButton.Click += new System.EventHandler(this.OnToggleAutoSplitClick);
            // 
            // jointSplitButton
            // 
            this.jointSplitButton.AutoToolTip = false;
            this.jointSplitButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(4502));
            this.jointSplitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.jointSplitButton.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.jointSplitButton.Name = StringTable.GetString2(4558);
            this.jointSplitButton.Size = new System.Drawing.Size(76, 21);
            this.jointSplitButton.Text = StringTable.GetString2(4602);
            this.jointSplitButton.Click += new System.EventHandler(this.OnToggleJointSplitClick);
            // 
            // linkPart4Button
            // 
            this.linkPart4Button.AutoToolTip = false;
            this.linkPart4Button.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(4614));
            this.linkPart4Button.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.linkPart4Button.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.linkPart4Button.Name = StringTable.GetString2(4662);
            this.linkPart4Button.Size = new System.Drawing.Size(59, 21);
            this.linkPart4Button.Text = StringTable.GetString2(4698);
            this.linkPart4Button.Click += new System.EventHandler(this.OnToggleLinkPart4Click);
            // 
            // leftToRightButton
            // 
            this.leftToRightButton.AutoToolTip = false;
            this.leftToRightButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(4710));
            this.leftToRightButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.leftToRightButton.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.leftToRightButton.Name = StringTable.GetString2(4762);
            this.leftToRightButton.Size = new System.Drawing.Size(88, 21);
            this.leftToRightButton.Text = StringTable.GetString2(4802);
            this.leftToRightButton.Click += new System.EventHandler(this.OnToggleLeftToRightClick);
            // 
            // scaleButton
            // 
            this.scaleButton.AutoToolTip = false;
            this.scaleButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(4816));
            this.scaleButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.scaleButton.Name = StringTable.GetString2(4880);
            this.scaleButton.Size = new System.Drawing.Size(76, 21);
            this.scaleButton.Text = StringTable.GetString2(4932);
            this.scaleButton.Click += new System.EventHandler(this.OnToggleWaistThroughClick);
            // 
            // bottomThroughButton
            // 
            this.bottomThroughButton.AutoToolTip = false;
            this.bottomThroughButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(4944));
            this.bottomThroughButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bottomThroughButton.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.bottomThroughButton.Name = StringTable.GetString2(5006);
            this.bottomThroughButton.Size = new System.Drawing.Size(76, 21);
            this.bottomThroughButton.Text = StringTable.GetString2(5056);
            this.bottomThroughButton.Click += new System.EventHandler(this.OnToggleBottomThroughClick);
            // 
            // hideStirrupButton
            // 
            this.hideStirrupButton.AutoToolTip = false;
            this.hideStirrupButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(5068));
            this.hideStirrupButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.hideStirrupButton.Name = StringTable.GetString2(5118);
            this.hideStirrupButton.Size = new System.Drawing.Size(76, 21);
            this.hideStirrupButton.Text = StringTable.GetString2(5156);
            this.hideStirrupButton.Click += new System.EventHandler(this.OnToggleHideStirrupClick);
            // 
            // gridButton
            // 
            this.gridButton.AutoToolTip = false;
            this.gridButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(5168));
            this.gridButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.gridButton.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.gridButton.Name = StringTable.GetString2(5214);
            this.gridButton.Size = new System.Drawing.Size(73, 21);
            this.gridButton.Text = StringTable.GetString2(5248);
            this.gridButton.Click += new System.EventHandler(this.OnCycleSupplementClick);
            this.distributeMenuItem.Name = StringTable.GetString2(5262);
            this.distributeMenuItem.Size = new System.Drawing.Size(199, 22);
            // 
            // mainSplitContainer
            // 
            this.mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.mainSplitContainer.Location = new System.Drawing.Point(0, 40);
            this.mainSplitContainer.Name = StringTable.GetString2(5304);
            this.mainSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.mainSplitContainer.Panel1.Controls.Add(this.drawCanvas);
            this.mainSplitContainer.Panel2.Controls.Add(this.logTextBox);
            this.mainSplitContainer.Panel2.Controls.Add(this.commandTextBox);
            this.mainSplitContainer.Size = new System.Drawing.Size(1621, 592);
            this.mainSplitContainer.SplitterDistance = 560;
            this.mainSplitContainer.TabIndex = 4;
            // 
            // drawCanvas
            // 
            this.drawCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.drawCanvas.Location = new System.Drawing.Point(0, 0);
            this.drawCanvas.Name = StringTable.GetString2(5338);
            this.drawCanvas.Size = new System.Drawing.Size(1621, 560);
            this.drawCanvas.TabIndex = 3;
            this.drawCanvas.DoubleClick += new System.EventHandler(this.HandleCanvasMouseDown);
            // 
            // logTextBox
            // 
            this.logTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.logTextBox.BackColor = System.Drawing.Color.DarkGray;
            this.logTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.logTextBox.Font = new System.Drawing.Font(StringTable.GetString2(5360), 12f);
            this.logTextBox.Location = new System.Drawing.Point(3, 2);
            this.logTextBox.Name = StringTable.GetString2(5368);
            this.logTextBox.ReadOnly = true;
            this.logTextBox.Size = new System.Drawing.Size(1615, 0);
            this.logTextBox.TabIndex = 1;
            this.logTextBox.Text = "";
            // 
            // commandTextBox
            // 
            this.commandTextBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.commandTextBox.Font = new System.Drawing.Font(StringTable.GetString2(5396), 12f, System.Drawing.FontStyle.Italic);
            this.commandTextBox.ForeColor = System.Drawing.Color.Gray;
            this.commandTextBox.Location = new System.Drawing.Point(3, 1);
            this.commandTextBox.Multiline = true;
            this.commandTextBox.Name = StringTable.GetString2(5404);
            this.commandTextBox.Size = new System.Drawing.Size(1615, 23);
            this.commandTextBox.TabIndex = 0;
            this.commandTextBox.Text = StringTable.GetString2(5428);
            this.commandTextBox.Click += new System.EventHandler(this.ClearPlaceholderOnFocus);
            this.commandTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.HandleCommandKeyDown);
            this.commandTextBox.Validated += new System.EventHandler(this.ShowPlaceholderOnLeave);
            // 
            // primaryDraw
            // 
            this.primaryDraw.Dock = System.Windows.Forms.DockStyle.Fill;
            this.primaryDraw.Location = new System.Drawing.Point(0, 0);
            this.primaryDraw.Name = StringTable.GetString2(5442);
            this.primaryDraw.Size = new System.Drawing.Size(1186, 474);
            this.primaryDraw.TabIndex = 3;
            this.primaryDraw.DoubleClick += new System.EventHandler(this.HandleCanvasMouseDown);
            this.fourthSeparator.Name = StringTable.GetString2(5470);
            this.fourthSeparator.Size = new System.Drawing.Size(6, 48);
            this.fifthSeparator.Name = StringTable.GetString2(5512);
            this.fifthSeparator.Size = new System.Drawing.Size(6, 48);
            // 
            // editToolStrip
            // 
            this.editToolStrip.BackColor = System.Drawing.Color.WhiteSmoke;
            this.editToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.modeComboBox, this.beamButton, this.columnButton, this.wallButton, this.slabButton,
                this.stairButton, this.roofButton, this.foundationButton, this.chamferButton, this.measureButton,
                this.clipButton, this.noteButton, this.fourthSeparator, this.confirmButton, this.cancelButton,
                this.applyButton, this.fifthSeparator, this.settingsButton, this.reportButton,
                this.reportDropDownButton, this.zoomWindowButton });
            this.editToolStrip.Location = new System.Drawing.Point(0, 40);
            this.editToolStrip.Name = StringTable.GetString2(5554);
            this.editToolStrip.Size = new System.Drawing.Size(1621, 48);
            this.editToolStrip.TabIndex = 5;
            this.editToolStrip.Text = StringTable.GetString2(5578);
            // 
            // modeComboBox
            // 
            this.modeComboBox.AutoSize = false;
            this.modeComboBox.Items.AddRange(new object[] {
                StringTable.GetString2(5602),
                StringTable.GetString2(5612) });
            this.modeComboBox.Name = StringTable.GetString2(5620);
            this.modeComboBox.Size = new System.Drawing.Size(50, 25);
            this.modeComboBox.Text = StringTable.GetString2(5660);
            this.modeComboBox.TextChanged += new System.EventHandler(this.OnSizeModeChanged);
            // 
            // beamButton
            // 
            this.beamButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(5670));
            this.beamButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.beamButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.beamButton.Name = StringTable.GetString2(5714);
            this.beamButton.Size = new System.Drawing.Size(48, 45);
            this.beamButton.Text = StringTable.GetString2(5746);
            this.beamButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.beamButton.Click += new System.EventHandler(this.OnBeamListClicked);
            // 
            // columnButton
            // 
            this.columnButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(5756));
            this.columnButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.columnButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.columnButton.Name = StringTable.GetString2(5806);
            this.columnButton.Size = new System.Drawing.Size(60, 45);
            this.columnButton.Text = StringTable.GetString2(5844);
            this.columnButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.columnButton.Click += new System.EventHandler(this.OnConcentratedMarkClicked);
            // 
            // wallButton
            // 
            this.wallButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(5856));
            this.wallButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.wallButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.wallButton.Name = StringTable.GetString2(5902);
            this.wallButton.Size = new System.Drawing.Size(60, 45);
            this.wallButton.Text = StringTable.GetString2(5936);
            this.wallButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.wallButton.Click += new System.EventHandler(this.OnMarkSequenceStart);
            // 
            // slabButton
            // 
            this.slabButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(5948));
            this.slabButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.slabButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.slabButton.Name = StringTable.GetString2(5998);
            this.slabButton.Size = new System.Drawing.Size(60, 45);
            this.slabButton.Text = StringTable.GetString2(6036);
            this.slabButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.slabButton.Click += new System.EventHandler(this.OnSupportInSituMarkClicked);
            // 
            // stairButton
            // 
            this.stairButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(6048));
            this.stairButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.stairButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stairButton.Name = StringTable.GetString2(6098);
            this.stairButton.Size = new System.Drawing.Size(60, 45);
            this.stairButton.Text = StringTable.GetString2(6136);
            this.stairButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.stairButton.Click += new System.EventHandler(this.OnBottomInSituMarkClicked);
            // 
            // roofButton
            // 
            this.roofButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(6148));
            this.roofButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.roofButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.roofButton.Name = StringTable.GetString2(6198);
            this.roofButton.Size = new System.Drawing.Size(60, 45);
            this.roofButton.Text = StringTable.GetString2(6236);
            this.roofButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.roofButton.Click += new System.EventHandler(this.OnMiddleTopInSituMarkClicked);
            // 
            // foundationButton
            // 
            this.foundationButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(6248));
            this.foundationButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.foundationButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.foundationButton.Name = StringTable.GetString2(6298);
            this.foundationButton.Size = new System.Drawing.Size(60, 45);
            this.foundationButton.Text = StringTable.GetString2(6336);
            this.foundationButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.foundationButton.Click += new System.EventHandler(this.OnHangerBarPositionClicked);
            // 
            // chamferButton
            // 
            this.chamferButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(6348));
            this.chamferButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.chamferButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.chamferButton.Name = StringTable.GetString2(6398);
            this.chamferButton.Size = new System.Drawing.Size(60, 45);
            this.chamferButton.Text = StringTable.GetString2(6436);
            this.chamferButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.chamferButton.Click += new System.EventHandler(this.OnHangerBarMarkClicked);
            // 
            // measureButton
            // 
            this.measureButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(6448));
            this.measureButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.measureButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.measureButton.Name = StringTable.GetString2(6500);
            this.measureButton.Size = new System.Drawing.Size(60, 45);
            this.measureButton.Text = StringTable.GetString2(6540);
            this.measureButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.measureButton.Click += new System.EventHandler(this.OnClearMarksClicked);
            // 
            // clipButton
            // 
            this.clipButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(6552));
            this.clipButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.clipButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.clipButton.Name = StringTable.GetString2(6602);
            this.clipButton.Size = new System.Drawing.Size(60, 45);
            this.clipButton.Text = StringTable.GetString2(6640);
            this.clipButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.clipButton.Click += new System.EventHandler(this.OnPickAxisNumberClicked);
            // 
            // noteButton
            // 
            this.noteButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(6652));
            this.noteButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.noteButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.noteButton.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this.noteButton.Name = StringTable.GetString2(6684);
            this.noteButton.Size = new System.Drawing.Size(48, 45);
            this.noteButton.Text = StringTable.GetString2(6704);
            this.noteButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.noteButton.ToolTipText = StringTable.GetString2(6714);
            this.noteButton.Click += new System.EventHandler(this.OnDrawTool13Click);
            // 
            // confirmButton
            // 
            this.confirmButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(6752));
            this.confirmButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.confirmButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.confirmButton.Name = StringTable.GetString2(6796);
            this.confirmButton.Size = new System.Drawing.Size(48, 45);
            this.confirmButton.Text = StringTable.GetString2(6828);
            this.confirmButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.confirmButton.Click += new System.EventHandler(this.OnViewClick);
            // 
            // cancelButton
            // 
            this.cancelButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(6838));
            this.cancelButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.cancelButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cancelButton.Name = StringTable.GetString2(6882);
            this.cancelButton.Size = new System.Drawing.Size(48, 45);
            this.cancelButton.Text = StringTable.GetString2(6914);
            this.cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cancelButton.Click += new System.EventHandler(this.OnCloseViewClick);
            // 
            // applyButton
            // 
            this.applyButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(6924));
            this.applyButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.applyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.applyButton.Name = StringTable.GetString2(6962);
            this.applyButton.Size = new System.Drawing.Size(52, 45);
            this.applyButton.Text = StringTable.GetString2(6988);
            this.applyButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.applyButton.Click += new System.EventHandler(this.OnThirdToolClicked);
            // 
            // settingsButton
            // 
            this.settingsButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(7000));
            this.settingsButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.settingsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.settingsButton.Name = StringTable.GetString2(7044);
            this.settingsButton.Size = new System.Drawing.Size(40, 45);
            this.settingsButton.Text = StringTable.GetString2(7076);
            this.settingsButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.settingsButton.Click += new System.EventHandler(this.OnSecondToolClicked);
            // 
            // reportButton
            // 
            this.reportButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(7086));
            this.reportButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.reportButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.reportButton.Name = StringTable.GetString2(7132);
            this.reportButton.Size = new System.Drawing.Size(60, 45);
            this.reportButton.Text = StringTable.GetString2(7166);
            this.reportButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.reportButton.Click += new System.EventHandler(this.OnFirstToolClicked);
            // 
            // reportDropDownButton
            // 
            this.reportDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.pdfMenuItem, this.dwgMenuItem, this.excelMenuItem, this.otherReportMenuItem });
            this.reportDropDownButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(7178));
            this.reportDropDownButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.reportDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.reportDropDownButton.Name = StringTable.GetString2(7242);
            this.reportDropDownButton.Size = new System.Drawing.Size(49, 45);
            this.reportDropDownButton.Text = StringTable.GetString2(7294);
            this.reportDropDownButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.pdfMenuItem.Name = StringTable.GetString2(7304);
            this.pdfMenuItem.Size = new System.Drawing.Size(100, 22);
            this.pdfMenuItem.Tag = StringTable.GetString2(7346);
            this.pdfMenuItem.Text = StringTable.GetString2(7352);
            this.pdfMenuItem.Click += new System.EventHandler(this.OnTopBarCalcClick);
            this.dwgMenuItem.Name = StringTable.GetString2(7360);
            this.dwgMenuItem.Size = new System.Drawing.Size(100, 22);
            this.dwgMenuItem.Tag = StringTable.GetString2(7402);
            this.dwgMenuItem.Text = StringTable.GetString2(7408);
            this.dwgMenuItem.Click += new System.EventHandler(this.OnLeftWaistCalcClick);
            this.excelMenuItem.Name = StringTable.GetString2(7416);
            this.excelMenuItem.Size = new System.Drawing.Size(100, 22);
            this.excelMenuItem.Tag = StringTable.GetString2(7460);
            this.excelMenuItem.Text = StringTable.GetString2(7466);
            this.excelMenuItem.Click += new System.EventHandler(this.OnBottomBarCalcClick);
            this.otherReportMenuItem.Name = StringTable.GetString2(7474);
            this.otherReportMenuItem.Size = new System.Drawing.Size(100, 22);
            this.otherReportMenuItem.Tag = StringTable.GetString2(7516);
            this.otherReportMenuItem.Text = StringTable.GetString2(7522);
            this.otherReportMenuItem.Click += new System.EventHandler(this.OnStirrupCalcClick);
            // 
            // zoomWindowButton
            // 
            this.zoomWindowButton.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString2(7530));
            this.zoomWindowButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.zoomWindowButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomWindowButton.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this.zoomWindowButton.Name = StringTable.GetString2(7574);
            this.zoomWindowButton.Size = new System.Drawing.Size(60, 45);
            this.zoomWindowButton.Text = StringTable.GetString2(7606);
            this.zoomWindowButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.zoomWindowButton.Click += new System.EventHandler(this.OnFourthToolClicked);
            // 
            // GarvoriaFrom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1621, 679);
            this.Controls.Add(this.editToolStrip);
            this.Controls.Add(this.mainSplitContainer);
            this.Controls.Add(this.mainToolStrip);
            this.Controls.Add(this.mainToolStrip2);
            this.Name = StringTable.GetString2(7618);
            this.ShowIcon = false;
            this.Text = StringTable.GetString2(7640);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.HandleFormClosed);
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.Enter += new System.EventHandler(this.HandleRefresh);
            this.mainToolStrip2.ResumeLayout(false);
            this.mainToolStrip2.PerformLayout();
            this.mainToolStrip.ResumeLayout(false);
            this.mainToolStrip.PerformLayout();
            this.mainSplitContainer.Panel1.ResumeLayout(false);
            this.mainSplitContainer.Panel2.ResumeLayout(false);
            this.mainSplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer)).EndInit();
            this.mainSplitContainer.ResumeLayout(false);
            this.editToolStrip.ResumeLayout(false);
            this.editToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
